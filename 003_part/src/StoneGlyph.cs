/*
 * Makes a stone flicker between its lit and unlit objects once it is switched on, then settle lit.
 * Activate untags the stone, turns it on and raises the static amountOfStonesOn, which every
 * StoneGlyph shares. Update then runs the flicker.
 */
using UnityEngine;

public class StoneGlyph : MonoBehaviour
{
    public bool on;
    public GameObject stoneOn;
    public GameObject stoneOff;
    public static int amountOfStonesOn = 0;
    private float time;
    private int count;
    private bool done;
    public AudioClip stoneSound;
    private float prevAudio;
    private float fullTime = 0.2f;
    private bool playsound = true;

    private void Start()
    {
        if (on)
        {
            stoneOn.active = true;
            stoneOff.active = false;
        }

        prevAudio = audio.volume;
    }

    private void Update()
    {
        if (on && !done)
        {
            time += Time.deltaTime;

            // The first toggle comes after 0.2 seconds, and later ones after a random 0.1 to 0.5
            // seconds.
            if (time >= fullTime)
            {
                fullTime = Random.Range(0.1f, 0.5f);

                stoneOn.active = !stoneOn.active;
                stoneOff.active = !stoneOff.active;

                // The sound plays only on the first switch to lit; the volume is muted while the
                // stone is unlit.
                if (stoneOn.active == true)
                {
                    if (playsound)
                    {
                        audio.PlayOneShot(stoneSound);
                        Debug.Log("trying to play the sound");
                        playsound = false;
                    }

                    audio.volume = prevAudio;
                }
                else
                {
                    audio.volume = 0f;
                }

                time = 0f;
                count++;
            }

            // After five toggles count exceeds 4 and the stone is forced lit; done then stops
            // further flickering.
            if (count > 4)
            {
                stoneOn.active = true;
                stoneOff.active = false;
                done = true;
                audio.volume = prevAudio;
            }
        }
    }

    public void Activate()
    {
        tag = "Untagged";

        on = true;
        stoneOn.active = true;
        stoneOff.active = false;
        amountOfStonesOn++;
    }
}
