/*
 * Shakes the bull about its start position and drives the quest steps around fixing it. PanCamera
 * sets objective 1, pans the camera and hands the hero an item icon. BullFixed sets objective 2
 * and calms the shake.
 */
using UnityEngine;

public class Bull : MonoBehaviour {
	public GameObject bullGear;
	private Vector3 originalPos;
	public float shakeAmount;
	public GameObject lookat;
	public AudioClip bullFixedSound;

	public GameObject mechanic;
	public GameObject Hero;
	public Texture2D ItemIcon;
	public Rect ItemRect;

	private void PanCamera()
	{
		ObjectiveReader.SetObjective(1);
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(lookat.gameObject, false);
		bullGear.SetActive(true);
		Inventory.hasArgat = true;
		mechanic.BroadcastMessage("SetXMLSection", 1);
		Hero.BroadcastMessage("SetItemImage", ItemIcon);
		Hero.BroadcastMessage("SetItemPos", ItemRect);
		Hero.BroadcastMessage("StartAnim");
	}
	
	private void SetShakeAmount(float newShake)
	{
		shakeAmount = newShake;
	}
	
	private void BullFixed(bool isFixed)
	{
		if (isFixed)
		{
			ObjectiveReader.SetObjective(2);
			mechanic.BroadcastMessage("SetXMLSection", 2);
			SetShakeAmount(0.04f);
			audio.clip = bullFixedSound;
			audio.Play();
		}
		else
		{
			SetShakeAmount(0.1f);
		}
	}
	// Use this for initialization
	void Start () {
		shakeAmount = 0.1f;
		originalPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		// Random.Range with ints excludes 3, so each axis moves by minus, zero or plus
		// shakeAmount.
		int randX = Random.Range(0,3);
		int randY = Random.Range(0,3);
		if (randX == 0)
			pos.x -= shakeAmount;
		else if (randX == 2)
			pos.x += shakeAmount;
		
		if (randY == 0)
			pos.y -= shakeAmount;
		else if (randY == 2)
			pos.y += shakeAmount;
		
		transform.position = pos;
		// A diagonal step lands shakeAmount times about 1.41 away, for example 0.141 when the
		// amount is 0.1, which exceeds the limit and snaps the bull back.
		if (Vector3.Distance(originalPos, transform.position) > shakeAmount)
			transform.position = originalPos;
	}
}
