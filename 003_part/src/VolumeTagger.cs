/*
 * Each frame sets the source to its starting volume times the global music or sfx volume chosen by
 * sType.
 */
using UnityEngine;

public class VolumeTagger : MonoBehaviour {
	public enum SoundType {Sfx, Music}
	public SoundType sType;
	
	private float iniVol, gVol;
	
	void Start () {
		iniVol = audio.volume; 
	}
	
	void Update () {
		switch(sType) {
		case SoundType.Music:
			gVol = Inventory.musicVolume;
			break;
		case SoundType.Sfx:
			gVol = Inventory.sfxVolume;
			break;
		}
		audio.volume = iniVol * gVol;
	}
}
