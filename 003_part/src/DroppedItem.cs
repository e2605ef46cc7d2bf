/*
 * After ItemSpawned, eases the item toward a point 0.5 right and 0.5 up with z 0, stopping within
 * 0.1 of it. From then on, every frame the Hero is within 2 units broadcasts PickUpHealth.
 */
using UnityEngine;

public class DroppedItem : MonoBehaviour 
{
	bool itemSpawning = false;

	float yPos;
	float xPos;

	GameObject hero;

	Vector3 newPos = Vector3.zero;

	void Start()
	{
		hero = GameObject.Find ("Hero");
	}

	void Update()
	{
		if(itemSpawning)
		{
			transform.position = Vector3.Slerp(transform.position, newPos, Time.deltaTime * 2);

			if((newPos - transform.position).magnitude < 0.1f)
			{
				itemSpawning = false;
			}
		}

		else if((hero.transform.position - transform.position).magnitude < 2)
		{
			BroadcastMessage("PickUpHealth");		
		}
	}

	public void ItemSpawned()
	{
		xPos = transform.position.x + 0.5f;
		yPos = transform.position.y + 0.5f;
		
		newPos = new Vector3(xPos, yPos, 0);

		itemSpawning = true;
	}
}
