using UnityEngine;
using System.Collections;

//  When an interaction with ending computer is made, 
//  animate the ring (slide into view and the ring's close anim),
//  then move into
//

public class EndingSequence : MonoBehaviour
{
    public float amtToMove;
    public float speed;
    public GameObject ring;
    public GameObject computer;
    public GameObject hero;
    public GameObject levelLoader;

    private PackedSprite packedSprite;

	// Use this for initialization
	void Start ()
    {
        packedSprite = ring.GetComponent<PackedSprite>();
	}
	
	/// <summary>
	/// Being private, this is reached only by message. It stops the blink, takes control from the
	/// player and slides this object up.
	/// </summary>
	private void Activate()
	{
		computer.BroadcastMessage ("disableBlink");
		Hero.heroIsActive = false;
		GameObject.FindGameObjectWithTag ("Hero").GetComponent<Hero> ().currentAction = Hero.Action.Follow;
		iTween.MoveBy (this.gameObject, iTween.Hash ("y", amtToMove, "time", speed, "easeType", iTween.EaseType.linear));
		StartCoroutine ("DelayAnim");
	}

	IEnumerator DelayAnim()
	{
        yield return new WaitForSeconds(2);
        // Turns the hero to face south 2 seconds in, while the slide is under way.
        GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().CurrentDirection = Hero.Direction.South;
        yield return new WaitForSeconds(8);
        packedSprite.DoAnim("Close");
        yield return new WaitForSeconds(2);
        levelLoader.BroadcastMessage("ReverseFade");
        yield return new WaitForSeconds(4);
        // Loads the ending scene 16 seconds after Activate (2 + 8 + 2 + 4).
        Application.LoadLevel("9Ending");
    }
}
