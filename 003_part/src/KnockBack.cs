using System;
using UnityEngine;

public class KnockBack : UnityEngine.Object 
{
	public KnockBack()
	{
	}
	
	public	Vector2 Knock(GameObject attacker, GameObject victim)
	{
		Vector2 theKnockBack = new Vector2();
		
		//the direction from attacker to victims
		Vector3 attackerToVictim = attacker.transform.InverseTransformPoint(victim.transform.position);
		// Atan2 is given x first, so 0 degrees points up in the attacker's local space and
		// positive angles turn toward its right.
		float angle =  (Mathf.Atan2(attackerToVictim.x,attackerToVictim.y) * Mathf.Rad2Deg);
		
		// look to see which side of the attack it is
		// X positive = right face
		// X negative = left face
		if(angle > -112.5 && angle < -67.5)
		{theKnockBack = new Vector2(-5,  0);}
		
		//-157.5 to -112.5  bottomleft 
		if(angle > -157.5 && angle < -112.5)
		{theKnockBack = new Vector2(-5, -5);}
		
		//157.5 to 180 bottom 
		if(angle > 157.5 && angle <= 180 || angle < -157.5 && angle >= -180)
		{theKnockBack = new Vector2(0, -5);}
		
		// 112.5 to 157.5 right bottom
		if(angle > 112.5 && angle < 157.5)
		{theKnockBack = new Vector2(5, -5);}
		
		//67.5 to 112.5  right
		if(angle > 67.5 && angle < 112.5)
		{theKnockBack = new Vector2(5,  0);}
		
		//22.5 to 67.5 // right top
		if(angle > 22.5 && angle < 67.5)
		{theKnockBack = new Vector2(5,  5);}
		
		//-22.5 to 22.5  // top
		if(angle > -22.5 && angle < 22.5)
		{theKnockBack = new Vector2(0,  5);}
		
		//-67.5 to -22.5 //top left
		if(angle > -67.5 && angle < -22.5)
		{theKnockBack = new Vector2(-5,  5);}
		return theKnockBack;
	}
	
	public	void KnockUpDown(GameObject attacker, GameObject victim)
	{
		Vector2 theKnockBack = new Vector2();
		
		//the direction from attacker to victims
		Vector3 attackerToVictim = attacker.transform.InverseTransformPoint(victim.transform.position);
		float angle =  (Mathf.Atan2(attackerToVictim.x,attackerToVictim.y) * Mathf.Rad2Deg);

		// Beyond 90 degrees either way, down to straight behind, pushes down.
		if(angle > 90 || angle < -90)
		{theKnockBack = new Vector2(0,  -5);}
		
		if(angle > -90 && angle < 90)
		{theKnockBack = new Vector2(0,  5);}

		
		// The victim is moved 5 units over one second.
		iTween.MoveBy(victim, theKnockBack, 1f);

	}
	
	public	void KnockDown(GameObject attacker, GameObject victim)
	{
		Vector2 theKnockBack = new Vector2();
	
		theKnockBack = new Vector2(0,  -6);
		
		iTween.MoveBy(victim, theKnockBack, 1f);

	}
}
