/*
 * Activate switches on every child of this object's second child, the transform at index 1.
 */
using UnityEngine;

public class PowerStrips : MonoBehaviour {
	
	private Transform powerStripOn;
	
	void Awake()
	{
		powerStripOn = transform.GetChild(1);
	}
	
	public void Activate()
	{
		int cCount = powerStripOn.transform.childCount;
		for (int i = 0; i < cCount; i++)
		{
			powerStripOn.GetChild(i).gameObject.SetActive(true);
		}
	}
}
