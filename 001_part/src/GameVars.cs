/*
 * Keeps a static dialogue counter, starting at zero, on a component that persists across scene
 * loads.
 */
using UnityEngine;

[System.Serializable]
public class GameVars : MonoBehaviour {

	[System.NonSerialized]
	public static int OldGuyDialogue = 0;

	public void Awake () {
		DontDestroyOnLoad(this);
	}

	public void Main () {
	}

}
