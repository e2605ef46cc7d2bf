/*
 * Runs a four-lever pressure puzzle that opens a steam door. Each lever call flips that lever,
 * moves the arrow by the lever's amount and adds that amount to counter or subtracts it.
 * CounterCheck then compares counter with failAmount and winAmount. Reaching failAmount locks all
 * levers, returns the arrow and resets them; hitting winAmount exactly updates the QuestManager,
 * locks the levers and plays the door-opening sequence. Progress is kept in the QuestManager on
 * the GameManager object, so Awake can show the door as already powered.
 */
using System.Collections;
using UnityEngine;

public class SteamLockMechanic : MonoBehaviour
{
    public float Lever1Amount;
    public float Lever2Amount;
    public float Lever3Amount;
    public float Lever4Amount;

    public float counter;

    public GameObject lever1;
    public GameObject lever2;
    public GameObject lever3;
    public GameObject lever4;

    public GameObject arrow;

    public bool leverDown1;
    public bool leverDown2;
    public bool leverDown3;
    public bool leverDown4;

    public float winAmount;
    public float failAmount;
    public GameObject steamDoor;

    public GameObject levelLoader;
    public GameObject barrier;

    public GameObject doorShadow;

    public GameObject levelDown1Sprite;
    public GameObject levelDown2Sprite;
    public GameObject levelDown3Sprite;
    public GameObject levelDown4Sprite;

    public bool lever1safe = true;
    public bool lever2safe = true;
    public bool lever3safe = true;
    public bool lever4safe = true;
    private int safetyLever;

    private float defaultAttackRangeForHero;

    private PackedSprite steamDoorPS;

    private GameObject GM;

    private void Awake()
    {
        // GM is looked up by the object name "GameManager"; every lever call and quest check
        // depends on it being found.
        GM = GameObject.Find("GameManager");

        steamDoorPS = steamDoor.GetComponent<PackedSprite>();

        // Restores the powered door look when the door was already solved before this scene
        // loaded.
        if (GM.GetComponent<QuestManager>().SteamDoor == QuestManager.QuestStages.Completed)
        {
            steamDoorPS.DoAnim("PowerOn");
            levelLoader.active = true;
        }
    }

    private void Start()
    {
        // The hero's attack range is saved before being set to 10, so Success can restore it;
        // Failure leaves the widened range in place.
        defaultAttackRangeForHero = GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().attackRange;
        GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().attackRange = 10;

        leverDown1 = false;
        leverDown2 = false;
        leverDown3 = false;
        leverDown4 = false;
        counter = 0f;

        GameObject lever1Object = GameObject.Find("Lever1");
        GameObject lever2Object = GameObject.Find("Lever2");

        GameObject lever3Object = GameObject.Find("Lever3");
        GameObject lever4Object = GameObject.Find("Lever4");
    }

    public void Lever1()
    {
        // Lever1 to Lever4 share one pattern. A call is ignored while the lever's safe flag is
        // false, which blocks a second flip within 1.7 seconds. The first pull of any lever moves
        // the quest from NotStarted to InProgress.
        if (lever1safe)
        {
            if (GM.GetComponent<QuestManager>().SteamDoor == QuestManager.QuestStages.NotStarted)
            {
                GM.GetComponent<QuestManager>().SteamDoor = QuestManager.QuestStages.InProgress;
            }

            audio.Play();

            if (!leverDown1)
            {
                // safetyLever must be set before StartCoroutine, because the coroutine reads it
                // synchronously, before its first yield, to decide whether to lock this lever.
                safetyLever = 1;
                StartCoroutine("leverSafety1");
                iTween.MoveBy(arrow.gameObject, new Vector3(Lever1Amount, 0, 0), 1);
                leverDown1 = true;
                // Pulling a lever down adds its amount and raising it subtracts the amount, so
                // counter is the sum of the amounts of all levers that are down. Example with
                // amounts 2, 3, 4 and 5, winAmount 7 and failAmount 10: levers 1 and 4 give 7 and
                // win; levers 3 and 4 give 9, then adding lever 1 gives 11 and fails.
                counter += Lever1Amount;
                CounterCheck();
                levelDown1Sprite.renderer.enabled = true;
            }
            else if (leverDown1)
            {
                safetyLever = 1;
                StartCoroutine("leverSafety1");
                iTween.MoveBy(arrow.gameObject, new Vector3(-Lever1Amount, 0, 0), 1);
                leverDown1 = false;
                counter -= Lever1Amount;
                CounterCheck();
                levelDown1Sprite.renderer.enabled = false;
            }
        }
    }

    public void Lever2()
    {
        if (lever2safe)
        {
            if (GM.GetComponent<QuestManager>().SteamDoor == QuestManager.QuestStages.NotStarted)
            {
                GM.GetComponent<QuestManager>().SteamDoor = QuestManager.QuestStages.InProgress;
            }

            audio.Play();

            if (!leverDown2)
            {
                safetyLever = 2;
                StartCoroutine("leverSafety2");
                iTween.MoveBy(arrow.gameObject, new Vector3(Lever2Amount, 0, 0), 1);
                leverDown2 = true;
                counter += Lever2Amount;
                CounterCheck();
                levelDown2Sprite.renderer.enabled = true;
            }
            else if (leverDown2)
            {
                safetyLever = 2;
                StartCoroutine("leverSafety2");
                iTween.MoveBy(arrow.gameObject, new Vector3(-Lever2Amount, 0, 0), 1);
                leverDown2 = false;
                counter -= Lever2Amount;
                CounterCheck();
                levelDown2Sprite.renderer.enabled = false;
            }
        }
    }

    public void Lever3()
    {
        if (lever3safe)
        {
            if (GM.GetComponent<QuestManager>().SteamDoor == QuestManager.QuestStages.NotStarted)
            {
                GM.GetComponent<QuestManager>().SteamDoor = QuestManager.QuestStages.InProgress;
            }

            audio.Play();

            if (!leverDown3)
            {
                safetyLever = 3;
                StartCoroutine("leverSafety3");
                iTween.MoveBy(arrow.gameObject, new Vector3(Lever3Amount, 0, 0), 1);
                leverDown3 = true;
                counter += Lever3Amount;
                CounterCheck();
                levelDown3Sprite.renderer.enabled = true;
            }
            else if (leverDown3)
            {
                safetyLever = 3;
                StartCoroutine("leverSafety3");
                iTween.MoveBy(arrow.gameObject, new Vector3(-Lever3Amount, 0, 0), 1);
                leverDown3 = false;
                counter -= Lever3Amount;
                CounterCheck();
                levelDown3Sprite.renderer.enabled = false;
            }
        }
    }

    public void Lever4()
    {
        if (lever4safe)
        {           
            if (GM.GetComponent<QuestManager>().SteamDoor == QuestManager.QuestStages.NotStarted)
            {
                GM.GetComponent<QuestManager>().SteamDoor = QuestManager.QuestStages.InProgress;
            }

            audio.Play();

            if (!leverDown4)
            {
                safetyLever = 4;
                StartCoroutine("leverSafety4");
                iTween.MoveBy(arrow.gameObject, new Vector3(Lever4Amount, 0, 0), 1);
                leverDown4 = true;
                counter += Lever4Amount;
                CounterCheck();
                levelDown4Sprite.renderer.enabled = true;
            }
            else if (leverDown4)
            {
                safetyLever = 4;
                StartCoroutine("leverSafety4");
                iTween.MoveBy(arrow.gameObject, new Vector3(-Lever4Amount, 0, 0), 1);
                leverDown4 = false;
                counter -= Lever4Amount;
                CounterCheck();
                levelDown4Sprite.renderer.enabled = false;
            }
        }
    }

    private void CounterCheck()
    {
        // Failure uses >= but success needs an exact match, so a win requires the sum of the
        // lowered levers to equal winAmount.
        if (counter >= failAmount)
        {
            StartCoroutine("Failure");
        }

        if (counter == winAmount)
        {
            GM.GetComponent<QuestManager>().UpdateSteamDoor();

            StartCoroutine("Success");
        }
    }

    /// <summary>
    /// Runs 1.76 seconds after the winning pull. ResetLevers re-enables the lever colliders and
    /// plays the lever sound, so the colliders are disabled again right afterwards to stop the
    /// solved puzzle from changing. counter is not reset here.
    /// </summary>
    private IEnumerator Success()
    {
        Debug.Log("Success! The door has enough power!");

        GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().attackRange = defaultAttackRangeForHero;

        yield return new WaitForSeconds(1.76f);

        ResetLevers();

        lever1.GetComponent<BoxCollider>().enabled = false;
        lever2.GetComponent<BoxCollider>().enabled = false;
        lever3.GetComponent<BoxCollider>().enabled = false;
        lever4.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine("OpenSteamDoor");
    }

    private IEnumerator Failure()
    {
        Debug.Log("Failed! Too much pressure!");

        // The colliders are disabled at once, so no lever can change counter during the roughly
        // 6.7 seconds before the reset.
        lever1.GetComponent<BoxCollider>().enabled = false;
        lever2.GetComponent<BoxCollider>().enabled = false;
        lever3.GetComponent<BoxCollider>().enabled = false;
        lever4.GetComponent<BoxCollider>().enabled = false;

        yield return new WaitForSeconds(1.71f);
        yield return new WaitForSeconds(3f);

        // MoveTo takes an absolute x position, unlike the offset-based MoveBy of the lever calls,
        // so the arrow returns to that spot whatever its current offset.
        iTween.MoveTo(arrow.gameObject, new Vector3(18.56054f, arrow.transform.position.y, arrow.transform.position.z), 2);
        yield return new WaitForSeconds(2);

        // counter is cleared before ResetLevers, so the next pull starts from zero to match the
        // raised lever flags.
        counter = 0;
        ResetLevers();
    }

    public void ResetLevers()
    {
        // This resets the sprites, colliders and lever flags only; counter and the arrow are left
        // as they are.
        levelDown1Sprite.renderer.enabled = false;
        levelDown2Sprite.renderer.enabled = false;
        levelDown3Sprite.renderer.enabled = false;
        levelDown4Sprite.renderer.enabled = false;

        lever1.GetComponent<BoxCollider>().enabled = true;
        lever2.GetComponent<BoxCollider>().enabled = true;
        lever3.GetComponent<BoxCollider>().enabled = true;
        lever4.GetComponent<BoxCollider>().enabled = true;

        leverDown1 = false;
        leverDown2 = false;
        leverDown3 = false;
        leverDown4 = false;

        audio.Play();
    }

	/// <summary>
	/// Each lever lifts its own lock after 1.7s, whichever lever was pulled since.
	/// </summary>
	IEnumerator leverSafety1 () {
		if( safetyLever == 1) {
			lever1safe = false;
			}
		
			yield return new WaitForSeconds (1.7f);
		
			lever1safe = true;
		}
	
	IEnumerator leverSafety2 () {
		if( safetyLever == 2) {
			lever2safe = false;
			}
		
			yield return new WaitForSeconds (1.7f);
		
			lever2safe = true;
		}
	
	IEnumerator leverSafety3 () {
	
	if( safetyLever == 3) {
		lever3safe = false;
	}
	
	yield return new WaitForSeconds (1.7f);
	
	lever3safe = true;
}

	IEnumerator leverSafety4 () {
	
	if( safetyLever == 4) {
		lever4safe = false;
	}
	
	yield return new WaitForSeconds (1.7f);
	
	lever4safe = true;
}

    private IEnumerator OpenSteamDoor()
    {
        // The door opens in steps: the powered animation plays, after 1 second the shadow is
        // pushed to z -60, and after another 0.2 seconds the level loader is enabled and the
        // barrier destroyed.
        steamDoorPS.DoAnim("PowerOn");
        yield return new WaitForSeconds(1.0f);

        doorShadow.transform.position = new Vector3(doorShadow.transform.position.x, doorShadow.transform.position.y, -60);

        yield return new WaitForSeconds(0.2f);

        levelLoader.active = true;

        Destroy(barrier.gameObject);
    }
}
