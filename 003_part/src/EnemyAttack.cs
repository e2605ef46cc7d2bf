using UnityEngine;

public class EnemyAttack : MonoBehaviour 
{
    //this script fires projectiles.
    //it goes in the array of projectiles and sets them off.
    //as fit are out it gets the next proj. to shoot
    
    public GameObject[] Projectile;
	public AudioClip fireSound;

    public int currentProjectile;
	
	void Awake () 
    {
        // Projectile must hold at least one entry before FireProjectile is called.
        if (Projectile.Length == 0)
        {
            Debug.Log("Projectiles not set in editor");
        }
	}
    /// <summary>
    /// ChargeUp is sent even while paused; only the shot itself waits.
    /// </summary>
    void FireProjectile()
    {
        BroadcastMessage("ChargeUp");
        if (!IsPaused.isPaused)
        {
            Projectile[currentProjectile].GetComponent<EnemyProjectile>().Fire();
            audio.PlayOneShot(fireSound);
            // Cycles through the array: with 3 projectiles the index runs 0, 1, 2, 0.
            if (currentProjectile == Projectile.Length - 1)
            {
                currentProjectile = 0;
            }
            else
                currentProjectile++;
        }
    }
    public void ResetProjectiles()
    {
        for (int i = 0; i < Projectile.Length; i++)
        {
            Projectile[i].GetComponent<EnemyProjectile>().ResetTheProj();
        }
    }
}
