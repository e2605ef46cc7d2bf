using UnityEngine;

public class Dust : MonoBehaviour
{
	public float CloudSpeed;
	
	// Update is called once per frame
	void Update () 
	{
		float translation = CloudSpeed * Time.deltaTime;
		// Two world-space moves of equal size drift the cloud diagonally down and to the left.
		transform.Translate(Vector3.down * translation, Space.World);
		transform.Translate (Vector3.left * translation, Space.World);
	}
}
