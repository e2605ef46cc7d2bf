/*
 * Holds a static pause flag shared by all instances, and logs it each frame while enabled.
 */
using UnityEngine;

[System.Serializable]
public class IsPaused : MonoBehaviour {

	[System.NonSerialized]
	public static bool isPaused = false;

	public void Update () {
		Debug.Log( isPaused );
	}

	public void Main () {
	}


}
