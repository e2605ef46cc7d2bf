/*
 * Activate waits 1.5 seconds in a coroutine, then switches on every child of this object's second
 * child, the transform at index 1.
 */
using UnityEngine;
using System.Collections;

public class PowerStripsEntrance : MonoBehaviour {
	
	private Transform powerStripOn;
	
	void Awake()
	{
		powerStripOn = transform.GetChild(1);
	}
	
	public void Activate()
	{
		StartCoroutine("DelayTurnOn");
	}
	
	private IEnumerator DelayTurnOn()
	{
		yield return new WaitForSeconds(1.5f);
		int cCount = powerStripOn.transform.childCount;
		for (int i = 0; i < cCount; i++)
		{
			powerStripOn.GetChild(i).gameObject.active = true;
		}
	}
}
