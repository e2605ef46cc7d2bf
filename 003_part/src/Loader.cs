using UnityEngine;

/// <summary>
/// Loads LeveltoLoad when anything at all enters the trigger, because no tag is checked.
/// </summary>
public class Loader : MonoBehaviour
{
	//Loader used for levels with instructions to test level progression between levels.
	//attach to a trigger to load a level

	public string LeveltoLoad;
	
	void OnTriggerEnter(Collider otherObject)
	{
			Application.LoadLevel(LeveltoLoad);
	}
}
