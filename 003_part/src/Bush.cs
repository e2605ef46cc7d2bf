using UnityEngine;
using System.Collections;

public class Bush : MonoBehaviour {
	GameObject orangeButterFly;
	GameObject blueButterFly;
	GameObject orangeSpawn;
	GameObject blueSpawn;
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
		// Every entry spawns a new pair; the spawn fields keep only the latest pair for StartDecay to
		// remove.
		if (doesHaveButterFlies)
		{ 	
			// Fixed z of -78 places spawned butterflies at a set depth in front of the scene.
			orangeSpawn = Instantiate(orangeButterFly, new Vector3(transform.position.x, transform.position.y, -78), Quaternion.identity) as GameObject;
			orangeSpawn.BroadcastMessage("GetStartPos");
			blueSpawn = Instantiate(blueButterFly, new Vector3(transform.position.x, transform.position.y, -78), Quaternion.identity) as GameObject;
			blueSpawn.BroadcastMessage("GetStartPos");
			StartCoroutine("StartDecay");
		}
	}
	
	private IEnumerator StartDecay()
	{
		yield return new WaitForSeconds(3);
		DestroyImmediate(orangeSpawn);
		DestroyImmediate(blueSpawn);
	}
}
