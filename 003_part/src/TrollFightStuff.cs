/*
 * On start, raises the Hero-tagged object's attackRange to 8.
 */
using UnityEngine;

public class TrollFightStuff : MonoBehaviour {
	void Start(){
		GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().attackRange = 8f;
	}
}
