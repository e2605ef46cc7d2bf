/*
 * Drives a turret's sprite through the messages other scripts send. Activate opens it, Die plays
 * its death animation, and stopDoingStuff disables its collider and reports TurretDead to its
 * parents.
 */
using UnityEngine;

public class EnemyTurret : MonoBehaviour {

    PackedSprite packedSprite;

    bool activated = false;

	void Awake ()
    {
        packedSprite = GetComponent<PackedSprite>();
	}
	
	void Update ()
    {
        if (activated)
        {
        }
	}

    public void Activate()
    {
        Debug.Log(transform.name + " activated");
        activated = true;
        packedSprite.PlayAnim("Open");
    }

    public void Die()
    {
        packedSprite.PlayAnim("Dead");
    }

    public void stopDoingStuff()
    {
        activated = false;
        collider.enabled = false;
        SendMessageUpwards("TurretDead");
    }

    public void DropItem()
    {

    }
}
