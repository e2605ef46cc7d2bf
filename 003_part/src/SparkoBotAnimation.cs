/*
 * Picks SparkoBot move, attack, stun and death clips from an angle and turns the sprite about the
 * y axis for sideways motion. Available works as a lock: attack and stun clips clear it, and their
 * completion delegates set it back. Moves and new attacks are ignored until then.
 */
using UnityEngine;

public class SparkoBotAnimation : MonoBehaviour {
	
	private PackedSprite ps;
	private bool Available = true;
	private bool isDead;
	
	void Awake()
	{
		ps = GetComponent<PackedSprite>();
	}
	/// <summary>
	/// Between -45 and 45 the bot plays moveLeft turned 180 degrees, from 45 to under 135 moveUp,
	/// and from -45 to over -135 moveDown; beyond those bands it plays moveLeft unturned. An angle
	/// of 90 gives moveUp, -100 gives moveDown, and exactly 0 falls into the negative branch and
	/// still gives the turned moveLeft.
	/// </summary>
	void animateMove(float angle)
	{
		if (Available)
		{
			if (angle > 0)
			{
				if (angle < 45)
				{
					ps.DoAnim("moveLeft");
					transform.eulerAngles = new Vector3(0, 180, 0);
				}
				else if (angle < 135)
				{
					ps.DoAnim("moveUp");
					transform.eulerAngles = new Vector3(0, 0, 0);
				}
				else
				{
					ps.DoAnim("moveLeft");
					transform.eulerAngles = new Vector3(0, 0, 0);
				}
			}
			else 
			{
				if (angle > -45)
				{
					ps.DoAnim("moveLeft");
					transform.eulerAngles = new Vector3(0, 180, 0);
				}
				else if (angle > -135)
				{
					ps.DoAnim("moveDown");
					transform.eulerAngles = new Vector3(0, 0, 0);
				}
				else
				{
					ps.DoAnim("moveLeft");
					transform.eulerAngles = new Vector3(0, 0, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// Uses the same angle bands as animateMove; Available is cleared before the clip, so no move
	/// or attack interrupts it until attackDone.
	/// </summary>
	void animateAttack(float angle)
	{
		if (Available)
		{
			Available = false;
			if (angle > 0)
			{
				if(angle <45)
				{
					ps.DoAnim("attackLeft");
					transform.eulerAngles = new Vector3(0,180,0);
				}
				else if (angle <135)
				{
					ps.DoAnim("attackUp");
					transform.eulerAngles = new Vector3(0,0,0);
				}
				else
				{
					ps.DoAnim("attackLeft");
					transform.eulerAngles = new Vector3(0,0,0);
				}
			}
			else if(angle>-45)
				{
					ps.DoAnim("attackLeft");
					transform.eulerAngles = new Vector3(0,180,0);
				}
				else if (angle>-135)
				{
					ps.DoAnim("attackDown");
					transform.eulerAngles = new Vector3(0,0,0);
				}
			else
					{
						ps.DoAnim("attackLeft");
						transform.eulerAngles = new Vector3(0,0,0);
					}	
			ps.SetAnimCompleteDelegate(attackDone);
		}
	}
	
	void noDelegate(SpriteBase sprite){}

	void attackDone(SpriteBase sprite)
	{
		Available = true;
		ps.SetAnimCompleteDelegate(noDelegate);
	}
	void Stunned()
	{
		// The stun ends an attack clip without attackDone, and no attack clip may end the stun
		// without StunnedDone, so Available is held until StunnedDone.
		Available = false;
		ps.DoAnim("Stun");
		ps.SetAnimCompleteDelegate(StunnedDone);
		Debug.Log ("STUNNED BABY!");
	}

	void StunnedDone(SpriteBase sprite)
	{
		Available = true;
		SendMessageUpwards("StunDone");
		ps.SetAnimCompleteDelegate(noDelegate);
	}


	/// <summary>
	/// isDead makes the death clip start only once, however often Die is called.
	/// </summary>
	void Die(){
		if(!isDead){ 
			ps.PlayAnim("death");
			isDead = true;
			}
	}
}
