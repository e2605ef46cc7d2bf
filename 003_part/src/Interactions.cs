/*
 * Acts as a general interaction point on a scene object: other scripts or UI messages call its
 * public methods to pan the camera to it, start a dialogue, pick up an item or health bottle, or
 * pass a named message on to a target object. Dialogue state lives in dialogueCounter.
 * StartTalking sends it to the dialogue object as the section number, and SetXMLSection and
 * advanceXMLSection change it. ConversationOver uses it as an index into the two per-conversation
 * arrays, so those arrays need an entry for every section that is reached.
 */
using UnityEngine;
using System.Collections;

public class Interactions : MonoBehaviour
{	
	public GameObject ItemToPickUp;
	public GameObject NewLoader1;
	public GameObject NewLoader2;
	public GameObject NewLoader3;
	public GameObject ObjectToTargetAfterInteract;
	public string FunctionToCall;
	public string levelChecker;
	public Texture QuestItem;
	public GameObject sapSprite;
	public GameObject DollScorpion;
	public GameObject healthbottle;

	public GameObject DialogueSystem;
	public TextAsset XMLFile;
	public Texture2D SapIcon;

	public Rect SapRect;

	/// <summary>
	/// Index of the current dialogue section. It picks the section StartTalking starts from and the
	/// target and message ConversationOver sends.
	/// </summary>
	public int dialogueCounter = 0;
	public string[] DoSomthingAfterConversation;
	public GameObject[] ObjectToTargetAfterConversation;

	void Awake()
	{
		// add variables *HERE* if they're null
		if (DialogueSystem == null) 
			DialogueSystem = GameObject.FindWithTag("Dialogue");
	}
	
	public void PanToMe()
	{
		Camera.mainCamera.GetComponent<CameraCode>().StartPan(this.gameObject, true);
	}	
	
	public void StartTalking()
	{
		// The dialogue object is switched on first, then gets, in order, the section number, the
		// XML file and this object as the origin.
		DialogueSystem.active = true;
		DialogueSystem.BroadcastMessage("setSectionNumber", dialogueCounter);
		DialogueSystem.BroadcastMessage("newXML", XMLFile);
		DialogueSystem.BroadcastMessage("setOrigin", this.gameObject);
	}
	
	public void PickUpItem()
	{
		// Pickup goes ahead only while the hero's shared item count is below capacity. With a full
		// inventory the call does nothing.
		if (HeroInventory.inventoryNoItems < HeroInventory.INVENTORY_CAPACITY)
		{
		GameObject hero = GameObject.FindGameObjectWithTag("Hero");
		ItemToPickUp.transform.parent = hero.transform;
		// The item is parented to the hero and placed at the hero's x and y; building it from a
		// Vector2 sets z to 0.
		ItemToPickUp.transform.position = new Vector2(
			hero.transform.position.x,
			hero.transform.position.y);
		ItemToPickUp.collider.enabled = false;
		
		// ** Specifically for Binding Sap game 
		if(Application.loadedLevelName == "wasteland_glade_Beta")
			// update quest
		{
			// Only in one named scene, this updates the sap quest, enables the level loaders,
			// destroys the sap sprite, sets the objective and starts the scorpion's dialogue, in
			// that order.
			GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().UpdateSapQuest();

			// activate level loader
			LevelLoaderActivate();
			// destroy sap
			Destroy(sapSprite.gameObject);
			
			// update objective
			ObjectiveReader.SetObjective(11);
			
			// Call Dollap
			DollScorpion.BroadcastMessage("StartTalking");
			// Dialogue system should take over from here
		}
		// ** END "binding sap game"
		
		if (ItemToPickUp != null)
			{
				if (QuestItem != null)
					Inventory.questItem = QuestItem;
				
				// ObjectToTargetAfterInteract must be set here, since it is used without the null
				// check that DoSomething makes.
				ObjectToTargetAfterInteract.BroadcastMessage(FunctionToCall);
						if(QuestItem != null)
						{
							Inventory.questItem = QuestItem;
						}
			}
		}
	}
	
	public void PickUpHealth()
	{
		
		// The tag acts as a one-time flag: once this bottle is Untagged, later calls do nothing.
		if (HealthLevel.kuHealth < HealthLevel.maxHealth)
		{
			if (this.transform.tag != "Untagged")
			{
				GetComponent<BoxCollider>().enabled = false;
				transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
				// Sends a heal amount of 2 to the hero and its children.
				GameObject.FindGameObjectWithTag("Hero").BroadcastMessage("GetHealth",2);
				
				healthbottle.audio.Play();
				
				this.transform.tag = "Untagged";
				this.transform.collider.enabled = false;
				// The bottle is hidden and disabled at once, and ItemToPickUp is destroyed three
				// seconds later by the coroutine.
				StartCoroutine("DestroyHealthBottle");
				
			}
		}
		else
		{
			
		}
	}	
		
	private IEnumerator DestroyHealthBottle()
	{
		yield return new WaitForSeconds(3.0f);
		DestroyImmediate(ItemToPickUp);
	}
	
	
	public void DoSomething()
	{
		
		if (ObjectToTargetAfterInteract != null)
			{
			
			ObjectToTargetAfterInteract.BroadcastMessage(FunctionToCall);

			}
		else
			{
			}
	}
	
	public void ConversationOver()
	{
		// Both arrays are indexed by dialogueCounter, so each needs at least dialogueCounter + 1
		// entries. For example, a counter of 2 reads element 2 of each array.
		if (ObjectToTargetAfterConversation[dialogueCounter] != null)
			{
			if (DoSomthingAfterConversation[dialogueCounter] != null)
				ObjectToTargetAfterConversation[dialogueCounter].BroadcastMessage(DoSomthingAfterConversation[dialogueCounter]);
			}
		else
			{
			} 
	}	
	
	public void LevelLoaderActivate()
	{
		// Loaders 1 and 3 are switched on as whole objects, while loader 2 only has its collider
		// enabled.
		NewLoader1.active = true;
		NewLoader2.collider.enabled = true;
		NewLoader3.active = true;
	}
	
	public void MakeBeep()
	{
	}
	
	public void SetXMLSection(int section)
	{
		dialogueCounter = section;
	}
	
	public void advanceXMLSection()
	{
		dialogueCounter++;
	}
	
}
