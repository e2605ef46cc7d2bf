/*
 * Holds health for one boss wrist. The collider stays off until CanHit turns it on, and hits
 * landed while the hero holds the Hurley are ignored.
 */
using UnityEngine;

public class FirBolgWrist : MonoBehaviour
{
	public int 
		startHealth,
		health;
	
	void Start()
	{
		health = startHealth;
		collider.enabled = false;
	}
	
	public void TakeDamage(int damage)
	{
		if(GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>().currentItem != Hero.Item.Hurley)
		{
		health --;
		
		// Health does not drop below zero, which is the value FirBolg.Moving checks for a dead
		// wrist.
		if(health <= 0)	
		{
			health = 0;
			
		}
		}
	}
	
	public void CanHit(bool option)
	{
		collider.enabled = option;
	}
	
	
	public void Regenerate()
	{
		health = startHealth;
	}
}
