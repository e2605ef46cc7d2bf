/// <summary>
/// The Trigger that activates solution
/// </summary>
using UnityEngine;

/// <summary>
/// Pressure switch: when the Hero enters, it passes this object to PuzzleManager001.CheckSolution,
/// then plays its audio and swaps the sprite to TriggerOn.
/// </summary>
public class Trigger : MonoBehaviour{
	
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
			puzzleScript.CheckSolution(gameObject);
			ActivateTrigger();
		}
	}
	
	void ActivateTrigger(){
		audio.Play();
		sprite.renderer.material = TriggerOn;
	}
	
	/// <summary>
	/// Returns the sprite to the TriggerOff material.
	/// </summary>
	void Reset (){
		Debug.Log("Trigger resetting");
		sprite.renderer.material = TriggerOff;
	}
}
