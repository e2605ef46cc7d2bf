/*
 * Plays the cave-opening sequence when the OpenSesame message arrives. It pans the camera to
 * lookat with no automatic return and disables the hero. OpenCave then swaps in the open cave,
 * plays sounds, shakes the camera, slides the cave and tongue with iTween, removes the blocker,
 * pans back and restores control. Afterwards Update fades the audio out.
 */
using UnityEngine;
using System.Collections;

public class CaveEntrance : MonoBehaviour {

	public GameObject CaveOFF;
	public GameObject CaveON;
	public GameObject TongueOut;
	public GameObject CaveBlocker;
	public GameObject theHero;
	public GameObject lookat;
	public bool audiofade=false;
	public AudioClip wolfEyesSound;
	private float iniVol, gVol ;


	void Start(){

		iniVol=audio.volume;
	}//void

	void Update () {
		if(audiofade){
			// Each frame the stored volume is multiplied by sfxVolume and reduced by deltaTime/4,
			// so any sfxVolume below 1 compounds the fade. Playback stops once the volume drops
			// below 0.1.
			iniVol = (iniVol*Inventory.sfxVolume) - Time.deltaTime / 4;
			audio.volume = iniVol;
			if(audio.volume <.1f){
				audio.Stop();
				audiofade=false;
			}//if
		}//if
	}//void

	void OpenSesame ()
	{
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(lookat.gameObject,false);



		Hero.heroIsActive = false;

		StartCoroutine("OpenCave");
		ObjectiveReader.SetObjective(17);
	}

	public IEnumerator OpenCave() 
	{
		yield return new WaitForSeconds(3f);
		Destroy(CaveOFF);
		CaveON.transform.position = new Vector3(transform.position.x, transform.position.y, -1);
		audio.PlayOneShot(wolfEyesSound);
		yield return new WaitForSeconds(2.5f);
		Camera.mainCamera.BroadcastMessage("Shake",15f);
		audio.Play();
		yield return new WaitForSeconds(4f);
		iTween.MoveBy(CaveON, new Vector3(0, 2.6f, 0), 10f);
		yield return new WaitForSeconds(3f);
		iTween.MoveBy(TongueOut, new Vector3(0f, -6.5f, 0f), 10f);
		Destroy(CaveBlocker);
		yield return new WaitForSeconds(1);
		Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
		audiofade=true;
		Hero.heroIsActive = true;
	}
}
