/*
 * Plays the sprite's Hit animation when a Hit message arrives, as EnemyDamage_TrainingDummy
 * broadcasts.
 */
using UnityEngine;

public class AnimationInterface_TrainingDummy : MonoBehaviour {

    private PackedSprite packedSprite;

	void Awake ()
    {
		packedSprite = GetComponent<PackedSprite>();
	}   
    void Hit()
    {
        packedSprite.PlayAnim("Hit");
    }
}
