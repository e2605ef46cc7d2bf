using UnityEngine;

public class FirBolgFist : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	
	void OnTriggerEnter(Collider other)
    {
		
		// Only a kinematic fist hurts the hero when the weapon touches it, for 5 damage.
		if(this.rigidbody.isKinematic)
		{
			// If the hero's weapon touches the fist
			if(other.tag == "HeroWeapon")
	       	{
				Debug.Log("Hero HIt");
				GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroHealth>().TakeDamage(5);	
			}
		}
		
	}
}
