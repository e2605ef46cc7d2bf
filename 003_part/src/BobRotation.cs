/*
 * Each frame this starts a one-frame iTween rotation shake of the object by amount, and after each
 * shake update CheckRotation limits how far the local Z angle can tilt.
 */
using UnityEngine;
using System.Collections;

public class BobRotation : MonoBehaviour 
{
	public Vector3 amount = Vector3.zero;
	
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		Hashtable args = new Hashtable();
		args.Add("amount",amount);
		args.Add("onupdate", "CheckRotation");
		args.Add("time", Time.deltaTime);
		
		iTween.ShakeRotation(this.gameObject, args);

	}
	
	public void CheckRotation()
	{
		
		// Euler angles read back in the 0–360 range, so a Z of 2 becomes 358, while 359 is left
		// alone.
		if(this.transform.localEulerAngles.z < 358)
		{
			this.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 358);
			
		}
	}
}
