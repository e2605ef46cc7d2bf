using UnityEngine;

public class ButtonComputer : MonoBehaviour {
	public GameObject ThingToActivate;
	public string messageToSend;
	public GameObject offState;
	public GameObject onState;
	
	public GameObject levelLoaderOld;
	public GameObject levelLoaderNew;
	/// <summary>
	/// Plays the win sound, swaps the active level loader, sends the configured message, flips to
	/// the off visual, shakes the camera and plays audio.
	/// </summary>
	void Activate()
	{
		GameObject.FindGameObjectWithTag ("GameManager").GetComponent<QuestManager>().PlayWinSound();
		levelLoaderOld.SetActive(false);
		levelLoaderNew.SetActive(true);
		ThingToActivate.BroadcastMessage(messageToSend);
		offState.SetActive(true);
		onState.SetActive(false);
		Camera.mainCamera.BroadcastMessage("Shake",1.2f);
		audio.Play();
	}
}
