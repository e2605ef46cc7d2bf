/*
 * Notes when the Poteen object enters this trigger, and if it is over it when Dropped runs, moves
 * it to a fixed position and clears the flag.
 */
using UnityEngine;

public class FailSafeGustalach : MonoBehaviour
{
	public GameObject Poteen;
	public bool PoteenOnGust = false;
	private Vector3 newPos;
	public GameObject potMove;


	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Bottle over Gustalach");
		// Only the assigned Poteen object sets the flag; other colliders still reach the log line
		// above.
		if(other.gameObject == Poteen)
		{

			PoteenOnGust = true;	
		}
	}

	void Dropped()
	{
		if(PoteenOnGust)
		{
			Debug.Log("Bottle dropped on Gust");
			Poteen.transform.position = new Vector3(27f,-49f,0f);
			PoteenOnGust = false;
		}
	}
}
