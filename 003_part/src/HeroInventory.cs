using UnityEngine;
using System.Collections.Generic;

public class HeroInventory : MonoBehaviour
{
    public List<InventoryItem> inventory = new List<InventoryItem>();
    /// <summary>
    /// Index into inventory of Hero.activeItem; must be kept in step when the list changes.
    /// </summary>
    private int activeItemIndex = 0;
    public static int INVENTORY_CAPACITY = 10;
    /// <summary>
    /// Static count shared by every inventory; RemoveItem decreases it.
    /// </summary>
    public static int inventoryNoItems;

    void Start()
    {
        inventoryNoItems = 0;
        StartWith();
    }

    /// <summary>
    /// Add an item to the players inventory and sets it to the active item if that is the only item it has.
    /// </summary>
    /// <param name="itemToAdd"></param>
    public void AddItem(InventoryItem itemToAdd)
    {
        inventory.Add(itemToAdd);
        inventoryNoItems++;
    
        // Only the first item added becomes active automatically.
        if(inventory.Count == 1)
        {
            GetIndexOfActiveItem(itemToAdd);
            gameObject.GetComponent<Hero>().activeItem = itemToAdd;
        }
    }

    /// <summary>
    /// Changes the players active item to the item with that name
    /// </summary>
    /// <param name="itemToChangeTo"></param>
    public void ChangeActiveItem(string itemToChangeTo)
    {
        foreach(InventoryItem item in inventory)
        {
            // Matches the GameObject name, unlike UseItem, which matches itemName; with duplicates
            // the last match wins.
            if(item.name == itemToChangeTo)    
            {
                gameObject.GetComponent<Hero>().activeItem = item;
                GetIndexOfActiveItem(item);
            }
        }
    }

    /// <summary>
    /// Call this to set the index when manually changing the active item
    /// </summary>
    /// <param name="item"></param>
    public void GetIndexOfActiveItem(InventoryItem item)
    {
        // With duplicate references the last match wins; an item not in the list leaves the index
        // unchanged.
        for (int i = 0; i < inventory.Count; i++)
        {
           if (inventory[i] == item)
           {
               activeItemIndex = i;
           }
        }
    }

    /// <summary>
    /// Get's the next inventory item in the player's inventory (exits back to first one)
    /// </summary>
    public void NextInventoryItem()
    {
        // With one or no items the active item does not change.
        if (inventory.Count > 1)
        {
            activeItemIndex++;

            // Wraps past the end to the first item.
            if (activeItemIndex >= inventory.Count)
                activeItemIndex = 0;

            gameObject.GetComponent<Hero>().activeItem = inventory[activeItemIndex];
        }
    }

    /// <summary>
    /// Switch to previous item in the inventory.
    /// </summary>
    public void PreviousInventoryItem()
    {
        if (inventory.Count > 1)
        {
            activeItemIndex--;

            // Wraps below zero to the last item.
            if (activeItemIndex < 0)
                activeItemIndex = inventory.Count - 1;

            gameObject.GetComponent<Hero>().activeItem = inventory[activeItemIndex];
        }
    }

    /// <summary>
    /// Gets the item's ability and USES IT, then removes the item from the player's inventory
    /// </summary>
    /// <param name="itemToUse"></param>
    public void UseItem(string itemToUse)
    {
        foreach(InventoryItem item in inventory)
        {
            // Only Decoy and Flower do anything; other names are ignored. The break is required
            // because RemoveItem changes the list during the foreach.
            if(item.itemName == itemToUse)
            {
                if(item.itemName == "Decoy")
                {
                    Debug.Log("Using your Decoy");
                    item.ItemAbility();
                    RemoveItem(item);
                    break;
                }

                if(item.itemName == "Flower")
                {
                    Debug.Log("Using your Flower of power");
                    item.ItemAbility();
                    RemoveItem(item);
                    break;
                }
            }   
        }
    }

    /// <summary>
    /// Removes an item from the player's inventory and if it's the active item, the currently active item.
    /// If there are still items available, it will switch the active item to the first one, or none if there's no items.
    /// </summary>
    /// <param name="itemToRemove"></param>
    public void RemoveItem(InventoryItem itemToRemove)
    {
        inventory.Remove(itemToRemove);
        inventoryNoItems--;

        // Removal always resets the active item to the first entry, even if a different item was
        // removed.
        if(inventory.Count > 0)
        {
            activeItemIndex = 0;
            gameObject.GetComponent<Hero>().activeItem = inventory[0];
        }
        else if(inventory.Count <= 0)
        {
            gameObject.GetComponent<Hero>().activeItem = null;
        }
    }

	/// <summary>
	/// Clear the inventory.
	/// </summary>
	public void RemoveAllItems() {
		// Leaves Hero.activeItem and activeItemIndex as they were.
		inventory.RemoveRange(0,inventory.Count);
	}
    
    /// <summary>
    /// Removes the item from the inventory and sets its parent as NULL.
    /// </summary>
    /// <param name="itemToDrop"></param>
    public void DropItem(InventoryItem itemToDrop)
    {
        // Unparents and shows the item so it stays in the world after leaving the hero.
        itemToDrop.transform.parent = null;
        itemToDrop.renderer.enabled = true;
        RemoveItem(itemToDrop);
    }

    /// <summary>
    /// Sets up the items the inventory starts the scene with.
    /// </summary>
    public void StartWith() {
        if ( inventory.Count > 0 ) {           
            gameObject.GetComponent<Hero>().activeItem = inventory[0];
            activeItemIndex = 0;
            inventoryNoItems = inventory.Count;

            for (int i = 0; i < inventory.Count; i++) {
                // Swaps each entry for a new instance carried hidden on the hero, so the source
                // objects are never changed.
                inventory[i] = Instantiate(inventory[i]) as InventoryItem;
                GameObject hero = GameObject.FindGameObjectWithTag("Hero");
                inventory[i].transform.parent = hero.transform;
                // Vector2 converts to a Vector3 with z set to 0.
                inventory[i].transform.position = new Vector2(hero.transform.position.x, hero.transform.position.y);
                inventory[i].renderer.enabled = false;
            }
        }
    }
}
