/*
 * Sets up a character quest on Awake from QuestManager's CharsQuest stage: InProgress shows
 * questItem, while Completed destroys it and, in village_residential_Beta, switches dialogue to
 * XML section 2. CharQuestGiven and CharQuestComplete both advance the stage through UpdateChar;
 * the latter also sets Inventory.hasCake and shows Icon on the hero. DeliverCake clears the flag
 * and advances the dialogue section. Awake needs an object named GameManager and one tagged Hero.
 */
using UnityEngine;

public class CharQuest : MonoBehaviour {
	public GameObject questItem;
	public GameObject itemSprite;
	GameObject GM;
	GameObject hero;
	public Texture2D Icon;
	public Rect IconRect;

	// Use this for initialization
	void Awake () {
		hero = GameObject.FindGameObjectWithTag("Hero");
		GM = GameObject.Find("GameManager");
	
		if(GM.GetComponent<QuestManager>().CharsQuest == QuestManager.QuestStages.InProgress)
		{
		if(questItem != null)
		{
		Debug.Log("Quest Item is collectable!");
		questItem.SetActive(true);
		}
		}

		
		if(GM.GetComponent<QuestManager>().CharsQuest == QuestManager.QuestStages.Completed)
		{
			if(Application.loadedLevelName== "village_residential_Beta")
			{
			BroadcastMessage("SetXMLSection", 2);
			}
			if(questItem != null)
			{
				Destroy(questItem.gameObject);
			}
		}
	}

	public void CharQuestGiven()
	{
		BroadcastMessage("SetXMLSection", 1);
		Debug.Log("Picked up Quest");
		GM.GetComponent<QuestManager>().UpdateChar();
	}

	public void CharQuestComplete()
	{
		Inventory.hasCake = true;
		Debug.Log("You can deliver the bread!");
		hero.BroadcastMessage("SetItemImage", Icon);
		hero.BroadcastMessage("SetItemPos", IconRect);
		hero.BroadcastMessage("StartAnim");
		GM.GetComponent<QuestManager>().UpdateChar();
		itemSprite.GetComponent<MeshRenderer>().enabled = false;
	}

	public void DeliverCake ()
	{
		Inventory.hasCake = false;
		BroadcastMessage("advanceXMLSection");

	}
}
