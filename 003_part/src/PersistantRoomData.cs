/*
 * Scene-surviving singleton: the first instance claims roomData and survives loads, and later ones
 * destroy themselves. Done destroys the holder.
 */
using UnityEngine;

public class PersistantRoomData : MonoBehaviour 
{
	public static PersistantRoomData roomData;
	public bool triggered;
	
	void Awake()
	{
		// After Done destroys the holder, Unity's overloaded == makes roomData compare equal to
		// null, so a later instance can take the slot.
		if ( roomData == null )
		{
				roomData = this;
		}
		else
		{
			Destroy( this.gameObject );
		}
		
		
			 DontDestroyOnLoad( this.gameObject );
	}
	
	public void Done ()
	{
		Destroy(gameObject);
	}
}
