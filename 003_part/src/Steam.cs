/*
 * Cycles a steam vent with two independent timers: one switches the damaging phase and its
 * collider, and the other switches particle emission. While the damaging phase is on, a hero close
 * enough is set to Idle and knocked down through a KnockBack helper. The whole cycle runs only
 * while steamOff is true, which SteamOn can change.
 */
using UnityEngine;

public class Steam : Entity
{
    public float startX;
    public float endX;
    public bool goingRight;
    public GameObject hero;
    private float steamTime;
    public float steamTimeLength;
    private float particleTime;
    public float particleTimeLength;
    public bool steamOn;
    public bool steamOff;
    private bool particleOn;

    public AudioClip[] steamSounds;

    public GameObject Valve;

    private KnockBack knockBack;

    private void Start()
    {
        // All three flags start true, so the vent begins in its damaging phase with particles
        // emitting.
        steamOff = true;
        steamOn = true;
        particleOn = true;
        knockBack = new KnockBack();

        hero = GameObject.FindGameObjectWithTag("Hero");
    }

    private void Update()
    {
        if (steamOff)
        {
            if (steamOn)
            {
                Vector3 toHero = new Vector3(hero.transform.position.x - transform.position.x, hero.transform.position.y - transform.position.y, 0f);

                // sqrMagnitude avoids a square root; the threshold of 10 is a distance of about
                // 3.16 units in the x-y plane. The knockdown repeats on every frame the hero stays
                // in range.
                if (toHero.sqrMagnitude < 10f)
                {
                    hero.GetComponent<Hero>().currentAction = Hero.Action.Idle;

                    knockBack.KnockDown(gameObject, hero.gameObject);
                }
            }

            // The timer resets to 0 on each flip, so each phase lasts steamTimeLength plus up to
            // one frame.
            if (steamTime > steamTimeLength)
            {
                if (steamOn)
                {
                    steamOn = false;
                    collider.enabled = false;
                    iTween.ShakeRotation(Valve, new Vector3(0, 0, 4), 3);
                }
                else
                {
                    steamOn = true;
                    collider.enabled = true;

                    // This guard keeps Random.Range from indexing an empty array.
                    if (steamSounds.Length > 0)
                    {
                        audio.PlayOneShot(steamSounds[Random.Range(0, steamSounds.Length)]);
                    }
                }

                steamTime = 0f;
            }
            else
            {
                steamTime += Time.deltaTime;
            }

            if (particleTime > particleTimeLength)
            {
                if (particleOn)
                {
                    particleOn = false;
                    particleSystem.enableEmission = false;
                }
                else
                {
                    particleOn = true;
                    particleSystem.enableEmission = true;
                }

                particleTime = 0f;
            }
            else
            {
                particleTime += Time.deltaTime;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Steam collide");
    }

    private void SteamOn(bool on)
    {
        Debug.Log("trying to steam it up");
        particleSystem.enableEmission = on;
        // Passing false freezes both timers and the hero check, and leaves steamOn and the
        // collider as they were.
        steamOff = on;
    }
}
