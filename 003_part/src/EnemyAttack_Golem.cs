using UnityEngine;
using System.Collections;

public class EnemyAttack_Golem : MonoBehaviour {

    //this is the script for the golems AttackLight.
    //it goes to where the hero is after AttackDistance
    //sends along a message to animate the sprite slam, then goes back.

    public GameObject Weapon;
    public float AttackDistance;
    public GameObject Hero;
    public AudioClip attackSound;
    Vector3 attackVector;
    bool canFire = true;

    
    void Awake()
    {
        if (Hero == null)
        {
            Hero = GameObject.FindGameObjectWithTag("Hero");
        }
        if (Weapon == null)
        {
            Debug.Log("Weapon not set in editor");
        }

    }
    /// <summary>
    /// canFire blocks new attacks until FinishAttack runs one second later.
    /// </summary>
    void Fire()
    {
        if (canFire)
        {
            canFire = false;
            attackVector = Hero.transform.position - transform.position;
            attackVector.Normalize();
            // Normalising first makes the jump exactly AttackDistance toward the hero. With the
            // hero 10 units away and AttackDistance 2, the weapon moves 2 units.
            attackVector *= AttackDistance;
            Weapon.transform.position += attackVector;
            Weapon.BroadcastMessage("Attack");
            audio.PlayOneShot(attackSound);
            StartCoroutine(FinishAttack());

        }
       
    }

    IEnumerator FinishAttack()
    {
        yield return new WaitForSeconds(1);

        // This script only moves the weapon out; the reset is left to the weapon's handler for
        // this message.
        Weapon.BroadcastMessage("attackCompleteResetWeapon");
        canFire = true;
    }
}
