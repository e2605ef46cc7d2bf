using UnityEngine;

/// <summary>
/// This is what does damage, when Ku attacks it deposits the attack stats on the enemy.
/// </summary>
public class HeroWeapon : MonoBehaviour
{
    public int Damage = 2;
    public bool Attacking;

    public void Awake()
    {
        Attacking = false;
    }

    public void DoAttack()
    {
        Attacking = true;
    }

    void OnTriggerEnter(Collider other)
    {
        
        // For attacking enemies
        if (Attacking && other.gameObject.tag == "Enemy")
        {
            other.gameObject.BroadcastMessage("TakeDamage", Damage);
            Debug.Log("We are hitingthe enemy");
        }
    }

    /// <summary>
    /// Snaps the weapon back to its parent after a swing has moved it.
    /// </summary>
    private void attackCompleteResetWeapon() {
        if ( Attacking ) {
            Attacking = false;
        }
        transform.position = transform.parent.position;
    }
}
