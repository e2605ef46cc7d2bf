using UnityEngine;

/// <summary>
/// Restores the switched state when the room's saved data says its trigger has already fired.
/// </summary>
public class MainHallPowerStrip : MonoBehaviour 
{

	public GameObject stripOff;
	public GameObject stripOn;

	// Use this for initialization
	void Start() 
	{
		//if the level has been visited before - checks for copy of NPCInfo script
		if(PersistantRoomData.roomData != null)
		{
			//if the npc has been triggered before active the switch
			if(PersistantRoomData.roomData.triggered)
			{
				// Switch goes to this object and all its children; the secret wall is removed at
				// once so it never shows that frame.
				BroadcastMessage("Switch");
				
				//set the persistant level to done
				PersistantRoomData.roomData.Done();
				
				//destroy the secret wall
				DestroyImmediate(GameObject.Find("SecretWall"));
				
			}
		}
	}

}
