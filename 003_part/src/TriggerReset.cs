/*
 * Puzzle reset switch: when the Hero enters, it calls PuzzleManager001.Reset, plays audio and
 * shows TriggerOn. When a collider leaves, it restores TriggerOff.
 */
using UnityEngine;

public class TriggerReset : MonoBehaviour {
	
	public GameObject puzzleManager;
	public GameObject sprite;
	public Material TriggerOff;
	public Material TriggerOn;
	PuzzleManager001 puzzleScript;
	
	void Awake (){
		if(puzzleManager != null)
			puzzleScript = puzzleManager.GetComponent<PuzzleManager001>();
		else Debug.Log("PuzzleManager not set in the editor");
 	}
	
	void OnTriggerEnter (Collider other){
		if(other.tag == "Hero"){
			puzzleScript.Reset();
			ActivateTrigger();
		}
	}
	
	/// <summary>
	/// No tag check here, so any collider leaving reverts the material.
	/// </summary>
	void OnTriggerExit (){
		Reset();
	}
	
	void ActivateTrigger(){
		audio.Play();
		sprite.renderer.material = TriggerOn;
	}
	
	void Reset (){
		Debug.Log("Trigger resetting");
		sprite.renderer.material = TriggerOff;
	}
}
