/*
 * Plays the elder's exit once. On Awake it removes itself and the elder sprite when the ElderHall
 * quest is already InProgress. Otherwise the first Hero to enter the trigger starts the elder's
 * walk animation and slides the sprite 150 units left over 7.5 seconds. It also sends Activate to
 * every object in thingsToTrigger and advances the quest through QuestManager.UpdateElderHall.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    public GameObject elderSprite;
    private PackedSprite elderPS;
    public GameObject[] thingsToTrigger;
    private bool hitTrigger;

    private GameObject GM;

    void OnDestroy()
    {
        GM = null;
        thingsToTrigger = null;
        elderPS = null;
        elderSprite = null;
    }

    void Awake()
    {
        hitTrigger = false;
        elderPS = elderSprite.GetComponent<PackedSprite>();
        GM = GameObject.Find("GameManager");

        if (GM.GetComponent<QuestManager>().ElderHall == QuestManager.QuestStages.InProgress)
        {
            Destroy(elderSprite.gameObject);
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hero" && !hitTrigger)
        {
            elderRun();
            // Set after the run, so later entries by the hero do nothing.
            hitTrigger = true;
            GM.GetComponent<QuestManager>().UpdateElderHall();
        }
    }

    void elderRun()
    {
        elderPS.DoAnim("Walk");
        elderPS.BroadcastMessage("StartMoving");
        iTween.MoveBy(elderSprite.gameObject, iTween.Hash("x", -150, "time", 7.5, "easeType", iTween.EaseType.linear));
        foreach (GameObject g in thingsToTrigger)
        {
            g.BroadcastMessage("Activate");
        }
    }
}
