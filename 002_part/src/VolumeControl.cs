/*
 * Holds sound-effect and music volume values as statics for any script to read.
 */
using UnityEngine;

[System.Serializable]
public class VolumeControl : MonoBehaviour{ 
	public static float sfxVolume;
	public static float musicVolume;
}
