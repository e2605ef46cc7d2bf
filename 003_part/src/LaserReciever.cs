/*
 * Receiver lit by a split laser. Activate only raises a flag for the current frame. LateUpdate
 * compares that flag with the stored state, reports any change upward with AddReciever or
 * RemoveReciever, switches the animation and sound, and then clears the flag. The receiver stays
 * on only while something calls Activate every frame.
 */
using UnityEngine;

public class LaserReciever : MonoBehaviour {

    PackedSprite packedSprite;

    bool activate;
    bool activated;
	// Use this for initialization
	void Awake () {
	    packedSprite = GetComponent<PackedSprite>();
	}

    void Activate()
    {
        if (!activate)
            activate = !activate;
    }

   // Update is called once per frame
    // not FixedUpdate
    void LateUpdate()
    {
        if (activate)
        {
            if (!activated)
            {
                SendMessageUpwards("AddReciever", transform);
                packedSprite.DoAnim("on");
                audio.Play();
                activated = true;
            }
        }
        else
        {
            if (activated)
            {
                SendMessageUpwards("RemoveReciever",transform);
                packedSprite.DoAnim("off");
                audio.Stop();
                activated = false;
            }
        }
        // Clearing the flag each frame means a frame without an Activate call switches the
        // receiver off on the next LateUpdate.
        activate = false;
           
    }
}
