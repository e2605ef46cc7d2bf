using UnityEngine;

public class EnemyAttack_SparkoBot : MonoBehaviour
{
    public GameObject Hero;
    public GameObject gameManager;
    public float Range;
    public AudioClip attackSound;
    Vector2 knockTo;
    public KnockBack knockback;
    public int damageAmount;

    void Start()
    {
        if (Hero == null)
        {
            Hero = GameObject.FindGameObjectWithTag("Hero");
        }

    }
    /// <summary>
    /// Damage lands only if the hero is strictly within Range at the moment of firing. angle is
    /// passed on only for the attack animation.
    /// </summary>
    void Fire(float angle)
    {
        //here we will just check if the player is in the range of the sparko's attack.
        if (Vector3.Distance(Hero.transform.position, transform.position) < Range)
        {
            audio.PlayOneShot(attackSound);
            BroadcastMessage("animateAttack", angle);
            Hero.BroadcastMessage("TakeDamage", damageAmount);
        }
    }

}
