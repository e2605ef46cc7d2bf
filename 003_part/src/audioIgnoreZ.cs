using UnityEngine;

public class audioIgnoreZ : MonoBehaviour {
	public GameObject hero;
	// Use this for initialization
	void Start () {
		if(hero == null) {
			hero = GameObject.FindGameObjectWithTag("Hero");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(hero != null) {
			Vector3 newPos = new Vector3(transform.position.x, transform.position.y, hero.transform.position.z);
			transform.position = newPos;
		}
	}
}
