using UnityEngine;
using System.Collections;


/// <summary>
/// Trigger volume at a level exit that saves progress on load and sends the hero through a faded
/// transition when touched.
/// </summary>
public class LevelLoader : MonoBehaviour 
{

	public enum ScreenStartPosition{North, South, East , West};   //the directions a level can start.

	public string LevelToLoad;  //the name of the Unity level to load
	public ScreenStartPosition NextScreenStartPosition; //the direction the hero will start on exiting this level
	public GameObject gameManager;  //reference to the GameManager
	public Texture2D blackTexture;  //reference to the black texture for the fade

	
	/// <summary>
	/// Saving in Awake means every level holding a loader records progress as soon as it loads,
	/// before any exit is used.
	/// </summary>
	void Awake()
	{
		SaveTheGame();
		Hero.heroIsActive = true;
		//find the gameManager gameObject
		if(gameManager == null)
		{
			gameManager = GameObject.FindGameObjectWithTag("GameManager");
		}
	}

	void OnTriggerEnter(Collider other)
	{
		//only the Hero needs to know where it should be on the next level
		if(other.tag == "Hero")
		{
			//pauseThe sprite and animcode
			other.transform.GetComponentInChildren<SuperSprite>().PauseAnim();
			// The hero's animation and control scripts are switched off so the hero cannot move or
			// keep animating during the fade.
			other.transform.GetComponentInChildren<HeroAnimation>().enabled = false;
			other.transform.GetComponent<Hero>().enabled = false;
			UseTheExit();
		}
	}
	
	void UseTheExit()
	{
		//find the gameObject
		if(gameManager != null)
		{
			// The start position travels as the enum's name, such as "East", so the receiving
			// method takes a string rather than the enum.
			gameManager.BroadcastMessage("setStartPosition",NextScreenStartPosition.ToString());
		}
		//check for a fade in script
		if(GetComponent<FadeInOut>() == null)
		{
			// A FadeInOut is added on first use so the broadcast below has a receiver on this
			// object.
			transform.gameObject.AddComponent<FadeInOut>();
			BroadcastMessage("FadeIn",false);
			StartCoroutine(FadedOut());
		}
		else
		{
			BroadcastMessage("FadeIn",false);
			StartCoroutine(FadedOut());
		}
	}

	/// <summary>
	/// Waits out the fade, then goes through the "Bridge" level; the target name is left on the
	/// GameManager for it to use.
	/// </summary>
	IEnumerator FadedOut()
	{
		yield return new WaitForSeconds(3);

		// This throws if no GameManager was found in Awake.
		gameManager.GetComponent<GameManager>().levelToLoad = LevelToLoad;
		Application.LoadLevel("Bridge");
	}

	//	__________________________________________________  SAVE  ____________________________________________________
	
	public void SaveTheGame()
	{
		if(gameManager == null)
		{
			gameManager = GameObject.FindGameObjectWithTag("GameManager");
		}
		
		if(gameManager != null)
		{
			QuestManager qM = gameManager.GetComponent<QuestManager>();
			
			SaveGame.SaveGameData newSave = new SaveGame.SaveGameData();
			
			//what level are we on?
			newSave.gameStarted = true;
			// The current level is saved, not the target, so a reload starts in the level that was
			// just entered.
			newSave.levelToLoad = Application.loadedLevelName;
			// GetHashCode on an enum returns its underlying integer, so this cast only holds while
			// both enums keep the same values in the same order.
			newSave.Golem = (SaveGame.QuestStages)qM.Golem.GetHashCode();
			newSave.CharsQuest = (SaveGame.QuestStages)qM.CharsQuest.GetHashCode();
			newSave.KingsQuest = (SaveGame.QuestStages)qM.KingsQuest.GetHashCode();
			newSave.TalkToDruid = (SaveGame.QuestStages)qM.TalkToDruid.GetHashCode();
			newSave.Cliff = (SaveGame.QuestStages)qM.Cliff.GetHashCode();
			newSave.CliffTimeTrial = (SaveGame.QuestStages)qM.CliffTimeTrial.GetHashCode();//Timely
			newSave.bestTimeInTimeTrial = qM.bestTimeInTimeTrial;//Timely
			newSave.OldGate = (SaveGame.QuestStages)qM.OldGate.GetHashCode();
			newSave.GlyphPuzzle = (SaveGame.QuestStages)qM.GlyphPuzzle.GetHashCode();
			newSave.SteamDoor = (SaveGame.QuestStages)qM.SteamDoor.GetHashCode();
			newSave.CropQuest = (SaveGame.QuestStages)qM.CropQuest.GetHashCode();
			newSave.Mainhall = (SaveGame.QuestStages)qM.Mainhall.GetHashCode();
			newSave.ElderHall = (SaveGame.QuestStages)qM.ElderHall.GetHashCode();
			newSave.ElderRD = (SaveGame.QuestStages)qM.ElderRD.GetHashCode();
			newSave.SapQuest = (SaveGame.QuestStages)qM.SapQuest.GetHashCode();
			newSave.BullEyeQuest = (SaveGame.QuestStages)qM.BullEyeQuest.GetHashCode();
			
			
			newSave.hasSword = Inventory.hasSword;
			newSave.hasHurley = Inventory.hasHurley;
			newSave.hasArgat = Inventory.hasArgat;
			newSave.heartPieces = Inventory.heartPieces;
			newSave.faeryFound = Inventory.faeryFound;
			newSave.oghamsFound = Inventory.oghamsFound;
			
			newSave.objective = Inventory.objectiveNo;
			
			newSave.language = Language.theLanguage;
			
			newSave.health = HealthLevel.kuHealth;
			newSave.maxHealth = HealthLevel.maxHealth;
			
			//Hut Circle stuff
			newSave.fairyCirlcesFound = new System.Collections.Generic.List<int>();
			// The list assigned on the line above is replaced here, so the save shares the same
			// list object as FairyCircle.circlesFound.
			newSave.fairyCirlcesFound= FairyCircle.circlesFound;
			
			//save the game
			SaveGame.SaveTheGame(newSave,"savegame.dat");
		}
		else
		{
			Debug.Log("Game Manager not found - Save Failed");
		}
	}
}
