using UnityEngine;
using System.Collections;

/// <summary>
/// Makes an elder walk to a rope and climb it the first time the hero crosses the trigger. The rope
/// then rises so the hero can climb it.
/// </summary>
public class ElderTriggerEvent : MonoBehaviour
{
    public GameObject elderSprite;     // Sprite
    public GameObject elderRope;       // Rope
    public float Distance;             // Distance to move
    public float speed;                // Speed of travel
    public float delay;                // Delay between Elder animations

    private PackedSprite elderPS;      // PackedSprite
    private bool hitTrigger;           // Was mousetrap hit?
    private GameObject GM;             // GameManager

    void OnDestroy()
    {
        GM         = null;
        elderRope  = null;
        elderSprite = null;
        elderPS    = null;
    }

	// Use this for initialization
	void Awake ()
    {
        hitTrigger = false;
        elderPS = elderSprite.GetComponent<PackedSprite>();
        // GameManager must exist in the scene, because both Awake and the trigger use GM.
        GM = GameObject.Find ("GameManager");

        //  Check if opening scene is in progress, if so delete the G_ComputerRoom Elder
        if (GM.GetComponent<QuestManager>().ElderRD == QuestManager.QuestStages.InProgress &&
            Application.loadedLevelName == "dungeon_R&D_Beta")
        {
            Destroy(elderSprite.gameObject);
            Destroy(elderRope.gameObject); 
            // Setting hitTrigger here means the trigger never fires or advances the quest once the
            // elder has been removed.
            hitTrigger = true;
        }
	}

    //  When Hero passes through, activate!
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hero" && !hitTrigger)
        {
            elderRun();
            // Only the first hero entry counts.
            hitTrigger = true;
            GM.GetComponent<QuestManager>().UpdateElderRD();
        }
    }

    //  Starts animations for Elder to move to rope and climb it.
    //  Also activates the Rope's animation that makes it go up so Hero can climb on it.
    //
    void elderRun()
    {
        elderPS.DoAnim("Walk");
        elderPS.BroadcastMessage("StartMoving");
        iTween.MoveBy(elderSprite.gameObject, iTween.Hash("x",Distance,"time",speed,"easeType",iTween.EaseType.linear));
        StartCoroutine("delayAnim");
    }

    //  Start any anims that must wait for other anims to complete.
    //  Also starts rope's animation to rise. That's why it's here...
    //
    IEnumerator delayAnim()
    {
        yield return new WaitForSeconds(1);
        elderPS.DoAnim("Idle");
        yield return new WaitForSeconds(0.5f);
        elderPS.DoAnim("Jump");
        elderPS.BroadcastMessage("StopMoving");
        yield return new WaitForSeconds(0.5f);
        elderPS.DoAnim("OnRope");
        // Starts 2 seconds after the walk begins; the rope rises 20 units over 6 seconds.
        iTween.MoveBy(elderRope.gameObject, iTween.Hash("y",20,"time",6f,"easeType",iTween.EaseType.linear));
    }
}
