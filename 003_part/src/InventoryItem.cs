/*
 * Describes an item that can sit in the hero's inventory. Adding and removing go through the
 * hero's HeroInventory component, and pickup and use are announced by broadcasting PickedUp and
 * ItemEffect to this object's scripts.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour {
	
	public string itemName;
	public ItemType itemType;
	public string itemDescription;
	
	GameObject hero;
	
	// Use this for initialization
	void Start () {
		if(hero == null)
			hero = GameObject.FindGameObjectWithTag("Hero");
	}
	
	public void AddToInventory()
	{
		Debug.Log("Add to inventory");
		
		hero.GetComponent<HeroInventory>().AddItem(this);
		
		BroadcastMessage("PickedUp");
	}
	
	public void RemoveFromInventory()
	{
		hero.GetComponent<HeroInventory>().RemoveItem(this);

	}
	
	public void ItemAbility()
	{
		BroadcastMessage("ItemEffect");
	}
}
