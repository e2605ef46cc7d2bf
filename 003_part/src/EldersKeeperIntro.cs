using UnityEngine;
using System.Collections;

//  Summary:
//  Script that handles all the animations for:
//  * Elders interacting with Ring
//  ** Elder 1 opens door to Ring fountain
//  ** Elder 2 drops the ring into the pot, removing it from being Bull's headgear
//  * Bull's voiceover for objective and placing Ring into the fountain
//      Bull's will be activated after the Elders are char_model_change
//  * RisingBoulder's animation to get out of the way of Hero
//  * MoveColumn will be removed from its previous script here
//  * Fountain activating after ring is installed

public class EldersKeeperIntro : MonoBehaviour {
	public float speed;		            // speed of transition
	public float amtToMove;				// amount elders will move

    public float delay;
    public string levelToLoad;

    public GameObject loader;
    public GameObject elder1;           // Elder 1
    public GameObject elder2;           // Elder 2
    public GameObject ring;             // Ring
    public GameObject bullCalm;         // Non-angry model of Bull
    public GameObject bull;             // The Monster in Phil that needs to be killed
    public GameObject elder1Sprite;     // Elder1's sprite
    public GameObject elder2Sprite;     // Elder2's sprite
    public GameObject ringSprite;       // Ring's sprite

    public ParticleSystem steam1;       
    public ParticleSystem steam2;

    private GameObject gameManager;     // GameManager
    private PackedSprite elder1PS;
    private PackedSprite elder2PS;
    private PackedSprite ringPS;
	// Use this for initialization
	void Awake () 
    {
        // The steam stays paused until GetOut, so it appears only once the ring is placed.
        steam1.Pause();
        steam2.Pause();

        elder1PS = elder1Sprite.GetComponent<PackedSprite>();
        elder2PS = elder2Sprite.GetComponent<PackedSprite>();
        ringPS   = ringSprite.GetComponent<PackedSprite>();
        StartCoroutine("Elder1");
        StartCoroutine("Elder2");
        if (gameManager == null)
        {
            gameManager = GameObject.FindGameObjectWithTag ("GameManager");
        }
	}

    void OnDestroy() {
        elder1        = null;
        elder1PS      = null;
        elder1Sprite  = null;
        steam1        = null;
        steam2        = null;
        gameManager   = null;
        elder2PS      = null;
        elder2Sprite  = null;
        ring          = null;
        ringPS        = null;
        ringSprite    = null;
        loader        = null;
        bull          = null;
        bullCalm      = null;
    }

    /// <summary>
    /// Elder 1 rises 7 seconds in and grabs once the tween ends. It then plays the ring's close
    /// animations and starts GetOut about 2.4 seconds later (0.8 + 0.7 + 0.8 + 0.1).
    /// </summary>
    IEnumerator Elder1()
    {
        // Wait, then start moveColumn for Elder 1
        yield return new WaitForSeconds (7);
        iTween.MoveBy(elder1.gameObject, iTween.Hash("y",amtToMove,"time",speed,"easeType",iTween.EaseType.spring));
        yield return new WaitForSeconds(speed);
        elder1PS.DoAnim("Grab");
        yield return new WaitForSeconds(0.8f);
        elder1PS.DoAnim("Holding");
        yield return new WaitForSeconds(0.7f);
        ringPS.DoAnim("Close");
        yield return new WaitForSeconds(0.8f);
        ringPS.DoAnim("Closed");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine("GetOut");
    }

    IEnumerator Elder2()
    {
        yield return new WaitForSeconds(delay);
        iTween.MoveBy(elder2.gameObject, iTween.Hash("y",amtToMove,"time",speed,"easeType",iTween.EaseType.spring));
        // Grabs half a second before the rise ends. A speed below 0.5 gives a negative wait, which
        // ends almost at once.
        yield return new WaitForSeconds(speed - 0.5f);
        elder2PS.DoAnim("Grab");
    }

    //  After the Ring has been added, move Elder's
    IEnumerator GetOut() {
        // All three drop together over a fixed 4 seconds, whatever speed is.
        iTween.MoveBy(elder1.gameObject, iTween.Hash("y",-amtToMove,"time",4,"easeType",iTween.EaseType.linear));
        iTween.MoveBy(elder2.gameObject, iTween.Hash("y",-amtToMove,"time",4,"easeType",iTween.EaseType.linear));
        iTween.MoveBy(ring.gameObject,   iTween.Hash("y",-amtToMove,"time",4,"easeType",iTween.EaseType.linear));

        yield return new WaitForSeconds(0.2f);
        // The calm model is removed and the real Bull enabled in the same step, so only one Bull
        // shows.
        Destroy (bullCalm.gameObject);
        bull.GetComponent<Bull>().enabled = true;
        bull.audio.Play();
        steam1.Play();
        steam2.Play();

        steam1.audio.Play();
        steam2.audio.Play();

        yield return new WaitForSeconds(6);

        // The fade gets 3 seconds before the load, so the level loads about 9.2 seconds after
        // GetOut starts.
        loader.BroadcastMessage("ReverseFade");
        yield return new WaitForSeconds(3);
        // levelToLoad must name a scene that is in the build.
        Application.LoadLevel(levelToLoad);
    }
}
