/*
 * Holds only an empty Start, so the component adds no behaviour.
 */
using UnityEngine;

public class EnemyAttack_MistFairy : MonoBehaviour 
{
	void Start () 
    {
	
	}
}
