/*
 * Advances the Mainhall quest on the GameManager's QuestManager when Completed is received, and
 * clears its object references when destroyed.
 */
using UnityEngine;

public class ElderQuestEvent : MonoBehaviour 
{

	private GameObject GM;
	public GameObject theHero;
	public GameObject Elder;

	void Awake ()
	{
		GM = GameObject.Find ("GameManager");
	}

	void OnDestroy()
	{
		GM = null;
		theHero = null;
		Elder = null;
	} 
	
	void Completed()
	{
		GM.GetComponent<QuestManager>().UpdateMainhall();
	}

	void CheckQuestState()
	{
		if(GM.GetComponent<QuestManager>().Mainhall == QuestManager.QuestStages.InProgress && Application.loadedLevelName == "dungeon_mainHall_Beta")
		{
		}
	}
}
