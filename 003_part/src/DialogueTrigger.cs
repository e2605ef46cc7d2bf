/*
 * Sets objective 22 in dungeon_corridor1_Beta scenes. TriggerElder then waits 1.5 seconds, plays
 * the elder's Walk animation, broadcasts StartMoving through this object, turns the elder 180
 * degrees about y and slides it 150 units left over 8.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class DialogueTrigger : MonoBehaviour 
{ 
public GameObject elderSprite;
private PackedSprite elderPS;
// Use this for initialization

void Awake ()
	{
		if(Application.loadedLevelName.StartsWith("dungeon_corridor1_Beta"))
		{
		ObjectiveReader.SetObjective(22); 
		}

		elderPS = elderSprite.GetComponent<PackedSprite>();
	}

	void TriggerElder()
	{
		StartCoroutine("delayElder");
	}

	IEnumerator delayElder()
	{
		yield return new WaitForSeconds(1.5f);
		elderPS.DoAnim("Walk");
		BroadcastMessage("StartMoving");
		elderSprite.transform.rotation *= Quaternion.Euler(new Vector3(0, 180, 0));
		iTween.MoveBy(elderSprite.gameObject, iTween.Hash("x", -150, "time", 8.5, "easeType", iTween.EaseType.linear));
	}
}
