/*
 * Repeating alarm. After TimeToFirstAlarm seconds, and then every TimeBetweenBlasts seconds, it
 * plays alarmSound and shows thingToSwitchOnAndOff, which a coroutine hides again
 * LengthOfLightBeingOn seconds later.
 */
using UnityEngine;
using System.Collections;

public class Alarm : MonoBehaviour {
	

	
	public float TimeToFirstAlarm = 10.0f;
	public float TimeBetweenBlasts = 1.0f;
	public float LengthOfLightBeingOn = 0.3f;
	

	public GameObject thingToSwitchOnAndOff;
	public AudioClip alarmSound;
	public bool AlarmStart;
	public GameObject Door;

	// Use this for initialization
	void Start () {
		
		InvokeRepeating("SwitchOnAlarm", TimeToFirstAlarm, TimeBetweenBlasts);
	}
	

	
	void SwitchOnAlarm()
	{
		audio.PlayOneShot(alarmSound);
		thingToSwitchOnAndOff.SetActive(true);
		StartCoroutine(SwitchOffAlarm());
		
		// AlarmStart gates a one-time camera shake and a TurnOn message to Door on the first
		// blast; if it is set true in the Inspector, neither happens.
		if (AlarmStart == false)
		{
			Camera.mainCamera.BroadcastMessage("Shake", 0.5f);
			AlarmStart = true;
			Door.BroadcastMessage("TurnOn");
		}
	}
	
	IEnumerator SwitchOffAlarm()
	{
		yield return new WaitForSeconds(LengthOfLightBeingOn);
		thingToSwitchOnAndOff.SetActive(false);
		
		
	}
}
