/*
 * Tracks an enemy's health and turns hits into effects. TakeDamage subtracts the damage, flashes
 * the sprite, sets a knockback impulse that Update shrinks each frame, and then calls CheckIfDead.
 * The first time health reaches zero or below, the death path runs once, guarded by isDead. It
 * broadcasts Die, stopDoingStuff and DropItem to this object's components, plays a die sound and
 * starts a ten-second decay timer that destroys the object. Entity.WalkNew reads impact and
 * weWantToKnockBack to push the body while the impulse lasts.
 */
using UnityEngine;
using System.Collections;

public class EnemyDamage : MonoBehaviour {

    public int Health = 10;
    public bool destroyColider = true;
    public bool knockBackable = true;
    public bool canDecay = true;

    /// <summary>
    /// Copied from Health in Start, so it holds the starting health unless it is set through
    /// MaxHealth later.
    /// </summary>
    private int maxHealth;
    public int MaxHealth
    {
        get { return maxHealth; }
        set { maxHealth = value; }
    }

    public AudioClip[] damageSound;
    public AudioClip[] dieSound;

    public bool isDead;
    public bool ShowHealth = false;

    //check if the object we are attached to is a moving object or not, ie. gun turret
    public bool isTurret;

    public KnockBack knockback;
    public Vector3 impact = Vector3.zero;
    public bool weWantToKnockBack = false;

    //this object will broadcast a message to this object when we die
    public GameObject objectToTarget;

    void Update()
    {
        if (weWantToKnockBack)
        {
            if (impact.magnitude > 0.2f)
            {
                // Each frame the impulse moves 3 × deltaTime of the way to zero, which is 5% a
                // frame at 60 fps. Once its length is 0.2 or less it is zeroed and the knockback
                // ends.
                impact = Vector3.Lerp(impact, Vector3.zero, 3.0f * Time.deltaTime);
            }
            else
            {
                weWantToKnockBack = false;
                impact = Vector3.zero;
            }
        }
    }

    void Start()
    {
        weWantToKnockBack = false;
        knockback = new KnockBack();
        maxHealth = Health;
    }

    public void TakeDamage(int Damage)
    {
        // Sent before the isDead check, so receivers hear Hurt even on hits after death.
        BroadcastMessage("Hurt", SendMessageOptions.DontRequireReceiver);
        if (!isDead)
        {
            if (particleSystem != null)
            {
                particleSystem.Emit(20);
            }

            Health -= Damage;

            StartCoroutine("DamageFlasher");

            if (knockBackable)
            {
                // Knock is given the object tagged Hero and this object, and its result is cut to
                // a quarter.
                impact = knockback.Knock(GameObject.FindGameObjectWithTag("Hero").gameObject, gameObject) / 4.0f;
                weWantToKnockBack = true;
            }
        }
        CheckIfDead();
        // Checked after CheckIfDead, so a killing blow gets only the die sound and not a hurt
        // sound.
        if (Health > 0 && damageSound.Length > 0)
        {
            audio.PlayOneShot(damageSound[Random.Range(0, damageSound.Length)]);
        }
    }

    public IEnumerator DamageFlasher()
    {
        if (GetComponent<DamageFlash>() != null)
        {
            BroadcastMessage("Flash", true);
            yield return new WaitForSeconds(1f);
            BroadcastMessage("Flash", false);
        }
    }

    void CheckIfDead()
    {
        if (Health <= 0 && !isDead)
        {
            isDead = true;
            ShowHealth = false;
            // The body's sounds are stopped, not muted, so the die sound below is heard.
            gameObject.audio.Stop();
            if (destroyColider) {
                gameObject.collider.enabled = false;
            }
            BroadcastMessage("Die");
            BroadcastMessage("stopDoingStuff");
            if (audio != null)
            {
                audio.Stop();
            }
            if (dieSound.Length > 0)
            {
                audio.PlayOneShot(dieSound[Random.Range(0, dieSound.Length)]);
            }

            // A dead enemy leaves its parent, which empties the groups EnemySpawner counts, except
            // when the parent is named Morrigan.
            if (transform.parent != null && transform.parent.name != "Morrigan")
            {
                transform.parent = null;
            }

            StartCoroutine("StartDecay");
            BroadcastMessage("DropItem", SendMessageOptions.DontRequireReceiver);

            if (objectToTarget != null)
            {
                objectToTarget.BroadcastMessage("morriganDeathEvent");
            }
        }
    }

    public void Stun()
    {
        BroadcastMessage("Stunned", SendMessageOptions.DontRequireReceiver);
    }

    public void IsDead()
    {
        if (isDead)
        {
            DestroyImmediate(gameObject);
        }
    }

    IEnumerator StartDecay()
    {
        yield return new WaitForSeconds(10f);
        // After ten seconds the body is destroyed, unless the level name begins with
        // dungeon_troll, the object is a turret or canDecay is off.
        if (!Application.loadedLevelName.StartsWith("dungeon_troll") && !isTurret && canDecay)
        {
            DestroyImmediate(gameObject);
        }
    }

    public void StopDecay()
    {
        // This cancels the timer only because StartDecay was started by its name.
        StopCoroutine("StartDecay");
    }


    void OnGUI()
    {
        if (ShowHealth)
        {
            // The expression reduces to Health × 50. With 4 health left the bar is 200 pixels
            // wide, its left edge 100 pixels left of the screen's centre, 40 pixels above the
            // bottom.
            float healthBar = (MaxHealth - (MaxHealth - Health)) * 50;
            float middleScreen = Screen.width / 2 - healthBar / 2;
            GUI.Box(new Rect(middleScreen, Screen.height - 40, healthBar, 20), "Enemy Health");
        }
    }
}
