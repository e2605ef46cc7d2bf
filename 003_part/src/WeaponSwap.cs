/*
 * Shows a Change weapon button while the hurley is held and no menu or dialogue is open. Each
 * press swaps which icon animates to the front, tells the hero to equip the matching weapon and
 * toggles isSword. Because isSword starts false, the first press equips the sword.
 */
using UnityEngine;

public class WeaponSwap : MonoBehaviour
{	
	public GameObject swordGO;
	public GameObject hurleyGO;
	
	public GUIStyle buttonStyle;
	public Rect buttonPlacement;
	
	private bool isSword;
	GameObject hero;
	// Use this for initialization
	void Start () 
	{
		isSword = false;
		hero = GameObject.FindGameObjectWithTag("Hero");
	}
	
	void OnGUI()
	{
		if(Inventory.hasHurley && !Inventory.isMenuOpen && !Inventory.isDialogueOpen)
		{
			if(GUI.Button(buttonPlacement, "Change weapon", buttonStyle))
			{
				if(isSword == true)
				{ 
					swordGO.BroadcastMessage("AnimateSwordBehind");
					hurleyGO.BroadcastMessage("AnimateSwordInfront");
					isSword = false;
					hero.BroadcastMessage("equipHurley");
				}
				else if(isSword == false)
				{
					hurleyGO.BroadcastMessage("AnimateSwordBehind");
					swordGO.BroadcastMessage("AnimateSwordInfront");
					isSword = true;
					hero.BroadcastMessage("equipSword");
				}
			}
		}
	}
}// Class
