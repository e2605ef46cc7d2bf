/*
 * Takes damage off a shared static health value, then runs a short knockback that keeps the hero
 * unavailable until it fades. Damage scales impact, starts a one-second flash, and calls die once
 * health reaches zero. Update shrinks impact every frame and makes the hero available again once
 * it is small.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Handles Ku's Health
///  - Damage
///  - Magnitude of knockback
/// </summary>
public class HeroHealth : MonoBehaviour
{
    private bool alive = true;
    public bool ShowHealth = true;
    
    public AudioClip[] damageSound;
    private GameObject target;
    public KnockBack knockback;
    public Vector3 impact = new Vector3(0, 0, 0);
    public bool weWantToKnockBack;

	void Start () {
        weWantToKnockBack = false;
        knockback = new KnockBack();
	}
	
	void Update () {
        if ( weWantToKnockBack ) {
            // Lerp clamps its fraction, so each frame keeps 1 − 12·deltaTime of impact. At 60 fps
            // that keeps 80%, so a magnitude of 1 drops below 0.2 after eight frames.
            if ( impact.magnitude > 0.2 ) {
                impact = Vector3.Lerp(impact, Vector3.zero, 12 * Time.deltaTime);
            } else {
                weWantToKnockBack = false;
                impact = Vector3.zero;
                GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().Available = true; 
            }
        }
	}

    public void TakeDamage(int damage) {
        if (alive) {
            HealthLevel.kuHealth -= damage;
            // A zero impact stays zero, so the knockback then ends on the next Update.
            impact = impact * 2;
            weWantToKnockBack = true;
            GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().Available = false; 
            // Random.Range with integers excludes the maximum, so every clip index can be chosen.
            audio.PlayOneShot(damageSound[Random.Range(0, damageSound.Length)]);
            StartCoroutine("DamageFlasher");
            if (HealthLevel.kuHealth <= 0){
                die();
            }
        }
    }

    public IEnumerator DamageFlasher() {
        if (GetComponentInChildren<DamageFlash>() != null) {
            GetComponentInChildren<DamageFlash>().flashing = true;
            yield return new WaitForSeconds(1);
            // Checked again after the wait because the child may be gone by then.
            if (GetComponentInChildren<DamageFlash>() != null)
                GetComponentInChildren<DamageFlash>().flashing = false;
        }
    }

    void GetHealth(int healthPackValue)
    {
        HealthLevel.kuHealth += healthPackValue;
        if (HealthLevel.kuHealth > HealthLevel.maxHealth)
        {
            HealthLevel.kuHealth = HealthLevel.maxHealth;
        }
    }

    void die()
    {
        Lumos.Event("Ku Death " + Application.loadedLevelName);
        BroadcastMessage("Die");
        BroadcastMessage("stopDoingStuff");
        alive = false;
        
        // A CombatArenaMarker on the main camera takes over the death; otherwise HeroDied goes to
        // the target object one second later.
        if (Camera.mainCamera.GetComponent<CombatArenaMarker>() == null)
            StartCoroutine(countDownToRestart());
        else
            Camera.mainCamera.GetComponent<CombatArenaMarker>().CombatArenaDie();
    }
    IEnumerator countDownToRestart()
    {

        target = GameObject.FindGameObjectWithTag("theTarget");
        yield return new WaitForSeconds(1);
        target.BroadcastMessage("HeroDied");
    }
}
