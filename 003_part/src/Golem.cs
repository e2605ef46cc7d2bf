/*
 * A scripted golem that, once activated, wakes, walks left, steps up-left and settles again. Awake
 * checks the Golem quest stage and, if it is completed, sets up the finished state directly.
 * Activate records progress and starts the WakeUp coroutine. WakeUp sequences the animations and
 * broadcasts and switches the isAsleep and moveDir flags that Update reads to move the golem.
 */
using UnityEngine;
using System.Collections;

public class Golem : MonoBehaviour
{

    public float walkSpeed;
    public GameObject crystal;
    public GameObject golem;
    public GameObject golemGO;
    public GameObject blocker;
    public GameObject dude;
    PackedSprite golemPS;
    bool isAsleep;
    bool moveDir;
    GameObject GM;


    void OnDestroy()
    {
        GM = null;
        golemPS = null;
        dude = null;
        blocker = null;
        crystal = null;
        golem = null;
        golemGO = null;
    }
    void Awake()
    {
        golemPS = golemGO.GetComponent<PackedSprite>();
        isAsleep = true;
        moveDir = false;
        GM = GameObject.Find("GameManager");
        if (GM.GetComponent<QuestManager>().Golem == QuestManager.QuestStages.Completed)
        {
            dude.BroadcastMessage("SetXMLSection", 2);
            Destroy(crystal.gameObject);
            golemPS.DoAnim("Activated");
            // A fixed scene position and a 180-degree turn are used for the completed state.
            golem.transform.position = new Vector3(122.66f, 15.94f, transform.position.z);
            golem.transform.rotation *= Quaternion.Euler(new Vector3(0, 180, 0));
            Destroy(dude.gameObject);
            Destroy(blocker.gameObject);
        }
    }

    void Update()
    {
        // Both flags move the golem at walkSpeed per axis. The 24-second walk goes straight left,
        // so walkSpeed 2 covers 48 units; the one-second step is diagonal, so its combined speed
        // is about 1.41 times walkSpeed.
        if (!isAsleep)
        {
            // Walking control
            float moveDistance = walkSpeed * Time.deltaTime;
            golem.transform.Translate(Vector3.left * moveDistance);
        }
        if (moveDir)
        {
            float moveDistance = walkSpeed * Time.deltaTime;
            golem.transform.Translate(Vector3.left * moveDistance);
            golem.transform.Translate(Vector3.up * moveDistance);
        }

    }

    public void Activate()
    {
        dude.BroadcastMessage("SetXMLSection", 2);
        golemPS.DoAnim("Activated");
        Destroy(crystal.gameObject);
        StartCoroutine("WakeUp");
        Destroy(blocker.gameObject);
        GM.GetComponent<QuestManager>().UpdateGolem();
    }

    /// <summary>
    /// Runs about 34 seconds: 2.5 s before awakening, 0.5 s to idle, 2.5 s before turning to walk,
    /// 24 s walking, a 1 s pause, a 1 s diagonal step, 2 s before the awaken animation reverses,
    /// then 0.5 s until the final pose.
    /// </summary>
    IEnumerator WakeUp()
    {
        yield return new WaitForSeconds(2.5f);
        golemPS.DoAnim("Awaken");
        golem.BroadcastMessage("Activate");

        yield return new WaitForSeconds(0.5f);
        golemPS.DoAnim("Idle");
        golem.audio.Play();

        yield return new WaitForSeconds(2.5f);
        // Turns the golem 180 degrees about y before it walks.
        golem.transform.rotation *= Quaternion.Euler(new Vector3(0, 180, 0));
        golemPS.DoAnim("Walk");
        golem.BroadcastMessage("StartMoving");
        isAsleep = false;

        yield return new WaitForSeconds(24f);
        isAsleep = true;
        golemPS.DoAnim("Idle");
        golem.BroadcastMessage("StopMoving");

        yield return new WaitForSeconds(1f);
        moveDir = true;
        golemPS.DoAnim("Walk");
        golem.BroadcastMessage("StartMoving");

        yield return new WaitForSeconds(1f);
        moveDir = false;
        golemPS.DoAnim("Idle");
        golem.BroadcastMessage("StopMoving");

        yield return new WaitForSeconds(2f);
        golem.audio.Stop();
        golemPS.PlayAnimInReverse("Awaken");
        golem.BroadcastMessage("Deactivate");

        yield return new WaitForSeconds(.5f);
        golemPS.DoAnim("Activated");
    }
}
