/*
 * MoveGuards removes the talk object and places each guard at its marker's position as it is at
 * the time of the call.
 */
using UnityEngine;

public class GuardsMove : MonoBehaviour 
{

	public Transform LeftMove;
	public Transform RightMove;
	
	public GameObject LeftGuard;
	public GameObject RightGuard;
	
	public GameObject TalkScript;
	
	private void MoveGuards()
	{
		Destroy(TalkScript);
		LeftGuard.transform.position = new Vector3(LeftMove.position.x, LeftMove.position.y, LeftMove.position.z);
		RightGuard.transform.position = new Vector3(RightMove.position.x, RightMove.position.y, RightMove.position.z);
	}
	

}
