using UnityEngine;

public class GuardStopAndContinue : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Sends Stop to this object and its parents when talking starts, to stop the guard.
	/// </summary>
	public void StartTalking()
	{
		SendMessageUpwards("Stop");
	}
	
}
