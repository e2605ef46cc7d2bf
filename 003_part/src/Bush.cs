using UnityEngine;
using System.Collections;

public class Bush : MonoBehaviour {
	GameObject orangeButterFly;
	GameObject blueButterFly;
	GameObject temp1;
	GameObject temp2;
	public bool doesHaveButterFlies;
	
	// Use this for initialization
	void Start () {
		orangeButterFly = GameObject.Find("OrangeButterfly");
		blueButterFly = GameObject.Find("BlueButterfly");
		// One in three bushes gets butterflies.
		int random = Random.Range(0,3);
		if (random == 0)
			doesHaveButterFlies = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Every entry spawns a new pair; temp fields keep only the latest pair for StartDecay to
		// remove.
		if (doesHaveButterFlies)
		{ 	
			// Fixed z of -78 places spawned butterflies at a set depth in front of the scene.
			temp1 = Instantiate(orangeButterFly, new Vector3(transform.position.x, transform.position.y, -78), Quaternion.identity) as GameObject;
			temp1.BroadcastMessage("GetStartPos");
			temp2 = Instantiate(blueButterFly, new Vector3(transform.position.x, transform.position.y, -78), Quaternion.identity) as GameObject;
			temp2.BroadcastMessage("GetStartPos");
			StartCoroutine("StartDecay");
		}
	}
	
	private IEnumerator StartDecay()
	{
		yield return new WaitForSeconds(3);
		DestroyImmediate(temp1);
		DestroyImmediate(temp2);
	}
}
