/*
 * Forwards any TakeDamage call as a Hit message to its ancestors, ignoring the amount.
 */
using UnityEngine;

public class TurtleHitBox : MonoBehaviour
{
	public void TakeDamage(int damage)
	{
		SendMessageUpwards("Hit");
	}
	
}//End Class
