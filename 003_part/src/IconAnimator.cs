/*
 * IconAnimation hands the hero the sap icon and rect and starts its item animation. It then marks
 * the sap as held in Inventory, hides the dialogue trigger and the sap object, and enables the
 * loader.
 */
using UnityEngine;

public class IconAnimator : MonoBehaviour
{	
	public Texture2D SapIcon;
	public Rect SapRect;
	GameObject hero;
	public GameObject dialogueTrigger;
	public GameObject sapGO;
	public GameObject loader;
	
	void Awake()
	{
		hero = GameObject.FindGameObjectWithTag("Hero");
	}

	void Update()
	{
	
	}// Update()
	
	public void IconAnimation()
	{
		hero.BroadcastMessage("SetItemImage", SapIcon);
		hero.BroadcastMessage("SetItemPos", SapRect);
		hero.BroadcastMessage("StartAnim");
		Inventory.hasSap = true;
		dialogueTrigger.SetActive(false);
		sapGO.SetActive(false);
		loader.SetActive(true);
	}// IconAnimation()
	
}
