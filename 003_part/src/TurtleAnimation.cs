/*
 * Plays the down animation on the sibling PackedSprite for WeAreHit, and the walk animation for
 * WeHaveRecovered.
 */
using UnityEngine;

public class TurtleAnimation : MonoBehaviour
{

	PackedSprite packedSprite;
	
	void Awake()
	{
		packedSprite = GetComponent<PackedSprite>();
	}
	
	
	void WeAreHit()
	{
		packedSprite.DoAnim("down");
	}
	
	void WeHaveRecovered()
	{
		packedSprite.DoAnim("walk");	
	}
	
}//End Class
