using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the ring cutscene on Awake. Elder1 drives the camera, the ring and the ending. Elder2 only
/// raises the second elder after delay.
/// </summary>
public class ElderRedHerring : MonoBehaviour
{
    public float speed;
    public float amtToMove;
    public float delay;
    public GameObject theHero;  // Hero position
    public GameObject newLookat;  // Ring Position
    public GameObject sparkoHolder;
    public GameObject elder1;   // Elder 1
    public GameObject elder2;   // Elder 2
    public GameObject ring;     // Ring
    public GameObject elder1Sprite;   // Elder 1
    public GameObject elder2Sprite;   // Elder 2

    private PackedSprite elder1PS;
    private PackedSprite elder2PS;

	// Use this for initialization
	void Awake ()
    {
        elder1PS = elder1Sprite.GetComponent<PackedSprite>();
        elder2PS = elder2Sprite.GetComponent<PackedSprite>();

        StartCoroutine("Elder1");
        StartCoroutine("Elder2");
	}

    //  Pans the camera to where the Ring is spawning then triggers the Elders' animation to interact with the ring,
    //  Afterwards, it pans back to the Hero
    //
    IEnumerator Elder1()
    {
        // Wait, pan camera to ring, then start moveColumn for Elder 1
        yield return new WaitForSeconds (1);
        Camera.mainCamera.GetComponent<CameraCode>().StartPan(newLookat.gameObject, false);
        iTween.MoveBy(elder1.gameObject, iTween.Hash("y",amtToMove,"time",speed,"easeType",iTween.EaseType.spring));
        // Waits exactly the tween time, so the grab starts when the spring move ends.
        yield return new WaitForSeconds(speed);
        elder1PS.DoAnim("Grab");
        yield return new WaitForSeconds(1);
        elder1PS.DoAnim("Holding");
        yield return new WaitForSeconds(1);
        // Both elders and the ring drop by the same amount over the same time, so they leave
        // together.
        iTween.MoveBy(elder1.gameObject, iTween.Hash("y",-amtToMove,"time",speed,"easeType",iTween.EaseType.linear));
        iTween.MoveBy(elder2.gameObject, iTween.Hash("y",-amtToMove,"time",speed,"easeType",iTween.EaseType.linear));
        iTween.MoveBy(ring.gameObject, iTween.Hash("y",-amtToMove,"time",speed,"easeType",iTween.EaseType.linear));
        yield return new WaitForSeconds(2);
        Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
        yield return new WaitForSeconds(3);
        // This runs 8 + speed seconds after Awake; with speed 2 that is 10 seconds.
        sparkoHolder.BroadcastMessage("Go");
        elder1.BroadcastMessage("FadeOut");
        elder2.BroadcastMessage("FadeOut");
    }

    //  Moves the Elder so that it will interact with the Ring.
    //  IEnumerator is used to wait for the Ring to spawn, then move
    IEnumerator Elder2()
    {
        // delay is counted from Awake. It has to fit Elder1's timeline for both elders to reach
        // the ring together.
        yield return new WaitForSeconds(delay);
        iTween.MoveBy(elder2.gameObject, iTween.Hash("y",amtToMove,"time",speed,"easeType",iTween.EaseType.spring));
        yield return new WaitForSeconds(3);
        elder2PS.DoAnim("Grab");
    }

}
