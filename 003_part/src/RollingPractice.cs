/*
 * Runs the rolling time trial over its child objects. Start collects them in child order and finds
 * the Start and End nodes by name. BeginTimeTrial starts a three-second countdown, after which the
 * hero is freed and nodes[index] is shown. Each checkpoint reached calls EnableNextCheckpoint,
 * which hides that node and shows the next one until the End node finishes the race. Going over
 * timeToComplete puts everything back through ResetRace.
 */
using UnityEngine;
using System.Collections;

public class RollingPractice : MonoBehaviour {
	public bool three21;
	public bool beginRace;
	public bool raceCompleted;
	private float time321;
	/// <summary>
	/// Position in nodes of the checkpoint now shown; it follows the children's order.
	/// </summary>
	public int index;
	
	public GameObject cliff;
	public GameObject cliffSprite;
	public GameObject cliffMoveHere;
	public GameObject finish1;
	public GameObject finish2;
	public GameObject endLineOff;
	public GameObject end;
	public GameObject guardA;
	public GameObject guardB;
	public GameObject colliderBlock;
	
	public GUIStyle myStyle;
	private GameObject[] nodes;
	private GameObject startNode;
	private GameObject endNode;
	private GameObject guards;
	public float timeTaken;
	public float timeToComplete = 15f;
	
	public Texture2D parchment;
	public float parchmentXMultiplier = 0.4f;
	public float parchmentYMultiplier = -0.03f;
	public float textYMul = 0.04f;
	public float text2YMul = 0.1f;
	public float textXMul = 0.43f;
	public float parchmentWidth = 328f;
	public float parchmentHeight = 145f;
	
	private GameObject GM;
	
	
	private void Awake() {
		GM = GameObject.Find("GameManager");
	}
	// Use this for initialization
	void Start () {
		guards = GameObject.Find("Guards");
		nodes = new GameObject[transform.GetChildCount()];
		
		for(int i = 0; i < transform.GetChildCount(); i++) {
			nodes[i] = transform.GetChild(i).gameObject;
			if(nodes[i].name == "Start") {
				startNode = nodes[i];
			}
			else if(nodes[i].name == "End") {
				endNode = nodes[i];
			}
			
		}
		
		time321 = 3;
		three21 = false;
		
		// These replace whatever the inspector held: an x multiplier of 0.5 centres the parchment,
		// and a y multiplier of 0 keeps it at the top.
		parchmentXMultiplier = 0.5f;
		parchmentYMultiplier = 0.0f;
		textYMul = 0.25f;
		text2YMul = 0.5f;
		textXMul = 0.16f;
		
		Debug.Log(parchment.height + " " + parchment.width);
		
		// Sizes only grow. At 1080 pixels high the factor is 1.40625, which turns 328 by 145 into
		// about 461 by 204.
		if(Screen.height > 768) {
			parchmentWidth = (Screen.height / 768f) * parchmentWidth;
			parchmentHeight = (Screen.height / 768f) * parchmentHeight;
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {
		if(!raceCompleted) {
		    if(three21) {
				time321 -= Time.deltaTime;
				if(time321 <= 0) {
					Hero.heroIsActive = true;
					three21 = false;
					beginRace = true;
					startNode.active = false;
					nodes[index].active = true;
				}
			} else {
				// The clock runs only after the countdown, and the first frame that passes the
				// limit (15 s by default) restarts the trial.
				if(beginRace) {
					if(timeTaken > timeToComplete) {
						ResetRace();
					} else {
						timeTaken += Time.deltaTime;
					}
				}
			}
		}
	}
	
	public void BeginTimeTrial() {
		three21 = true;
		raceCompleted = false;
	}
	
	void OnGUI() {
		if(three21) {
			// Set on every GUI pass, so the hero stays frozen through the countdown; Update frees
			// it when the count reaches zero.
			Hero.heroIsActive = false;
			GUI.Label(new Rect(Screen.width/2-90,Screen.height/2+50,340,340), "Countdown: " + time321.ToString("0"), myStyle);
		}
		else if (beginRace) {
			GUI.depth = 0;
			GUI.DrawTexture(new Rect(((Screen.width - parchmentWidth) * parchmentXMultiplier),((Screen.height - parchmentHeight) * parchmentYMultiplier), parchmentWidth, parchmentHeight), parchment);
			
			GUI.BeginGroup(new Rect(((Screen.width - parchmentWidth) * parchmentXMultiplier),((Screen.height - parchmentHeight) * parchmentYMultiplier), parchmentWidth, parchmentHeight));
			// Positions inside the group are relative to the parchment; a time of 9.46 s shows as
			// 09.5.
			GUI.Label(new Rect(parchmentWidth*textXMul, parchmentHeight * textYMul, parchmentWidth, parchmentHeight), "Your Time: " + timeTaken.ToString("00.0"), myStyle);
			GUI.Label(new Rect(parchmentWidth*textXMul, parchmentHeight * text2YMul, parchmentWidth, parchmentHeight), "Time Limit: " + timeToComplete.ToString(), myStyle);
			GUI.EndGroup();
		}
	}
	
	public void EnableChildren() {
		cliff.BroadcastMessage("advanceXMLSection");
		startNode.active = true;
		Debug.Log("my god, my children have been enabled! D:");
	}
	
	public void EnableNextCheckpoint() {
		// Each of the first four checkpoints lights one child of finish1, at child indices 4, 2, 1
		// and 3 in turn; the third checkpoint also moves the cliff to its marker.
		if(index == 0) {
			finish1.transform.GetChild(4).gameObject.active = true;
		}
		if(index == 1) {
			finish1.transform.GetChild(2).gameObject.active = true;
		}
		if(index == 2) {
			cliff.transform.position = new Vector3(cliffMoveHere.transform.position.x, cliffMoveHere.transform.position.y, cliffMoveHere.transform.position.z);
			finish1.transform.GetChild(1).gameObject.active = true;
		}
		if(index == 3) {
			finish1.transform.GetChild(3).gameObject.active = true;
		}
		if(nodes[index] == endNode) {
			FinishRace();
		} else {
			Debug.Log("Disable " + nodes[index].name);
			// Lets the checkpoint clear its reached flag before it is hidden, then the next node
			// is shown.
			nodes[index].BroadcastMessage("Reset");
			nodes[index].active = false;
			index++;
			nodes[index].active = true;
		}
	}
	
	private void ResetRace() {
		finish1.transform.GetChild(1).gameObject.active = false;
		finish1.transform.GetChild(2).gameObject.active = false;
		finish1.transform.GetChild(3).gameObject.active = false;
		finish1.transform.GetChild(4).gameObject.active = false;
		index = 0;
		time321 = 3;
		timeTaken = 0;
		beginRace = false;
		three21 = false;
		// Every node is hidden, then only the start node is shown again, ready for a new trial.
		for(int i = 0; i < transform.GetChildCount(); i++) {
			nodes[i].active = false;
		}
		startNode.active = true;
		finish1.active = false;
		finish2.active = false;
		endLineOff.active = true;
	}
	
	public void FinishRace() {
		end.active = false;
		ObjectiveReader.SetObjective(7);
		
		cliff.BroadcastMessage("SetXMLSection", 7);
		finish1.active = true;
		finish2.active = true;
		endLineOff.active = false;
		guardA.BroadcastMessage("SetXMLSection",1);
		guardB.BroadcastMessage("SetXMLSection",2);
		// Started by name; cliffPump keeps looping until it is stopped or the object is disabled.
		StartCoroutine("cliffPump");
		Debug.Log("Race Completed");
		beginRace = false;
		three21 = false;
		raceCompleted = true;
		guards.transform.GetChild(0).Translate(new Vector3(-1f,2f,0));
		guards.transform.GetChild(1).Translate(new Vector3(0,-2f,0));
		Destroy(colliderBlock.gameObject);
		GM.GetComponent<QuestManager>().UpdateCliff();
		// The quest keeps the lowest finishing time; a run replaces it only when it is strictly
		// faster.
		if(timeTaken < GM.GetComponent<QuestManager>().bestTimeInTimeTrial)
			GM.GetComponent<QuestManager>().bestTimeInTimeTrial = timeTaken;
	}
	
	IEnumerator RestartRace() {
		yield return new WaitForSeconds(1);
		ResetRace();
	}
	
	/// <summary>
	/// Plays the Hoora animation on cliffSprite every three seconds, with no exit condition.
	/// </summary>
	public IEnumerator cliffPump() {
		PackedSprite cliffPS = cliffSprite.GetComponent<PackedSprite>();
		for(;;) {
			yield return new WaitForSeconds(3);
			cliffPS.DoAnim("Hoora");
		}
	}
}
