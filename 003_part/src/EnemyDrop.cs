/*
 * Handles the DropItem message broadcast on death. With one chance in chanceToDrop it clones
 * objectToCreate, or the scene object named HealthBottle when none is set. The copy is placed at
 * this enemy's x and y on the z = 0 plane and told ItemSpawned.
 */
using UnityEngine;

public class EnemyDrop : MonoBehaviour {

    public GameObject objectToCreate;
    public int chanceToDrop;

    public bool doDropItem = true;

    public void DropItem()
    {
        if (doDropItem)
        {
            // The upper bound is exclusive: chanceToDrop 4 rolls 0 to 3, a 25% chance, and
            // chanceToDrop 1 always drops.
            int dropRoll = Random.Range(0, chanceToDrop);
            if (dropRoll == 0)
            {
                GameObject droppedItem;
                if (objectToCreate == null)
                {
                    droppedItem = Instantiate(GameObject.Find("HealthBottle")) as GameObject;
                }
                else
                {
                    // The copy is kept apart, so the next drop clones the prefab again.
                    droppedItem = Instantiate(objectToCreate) as GameObject;
                }
                Vector3 positionToPlace = new Vector3(transform.position.x, transform.position.y, 0);
                droppedItem.transform.position = positionToPlace;
                droppedItem.BroadcastMessage("ItemSpawned");
            }
        }
        else
        {
            Debug.Log("Drop Item - No object set to be dropped for " + transform.gameObject.name);
        }
    }

}
