using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a bunny through a repeating hop-and-paw routine until ten hits kill it. It then plays a
/// cheer and confetti and is destroyed seven seconds later.
/// </summary>
public class Bunny : MonoBehaviour {
	PackedSprite packedSprite;
	
	public GameObject bunny;
	
	public float randomMin;				//random time interval minimum
	public float randomMax;				//random time interval maximum	
	public float Distance;				//distance of one hop
	public float speed;				//time interval of one hop
	
	//bools
	bool bunnyAlive = true;
	
	//ints
	int health = 10;
	
	public ParticleSystem confetti;
	
	public AudioClip[] yay;
	
	void Awake()
	{
		confetti = GetComponentInChildren<ParticleSystem>();
		packedSprite = GetComponentInChildren<PackedSprite>();
	}
	
	void Start()
	{
		StartCoroutine("bunnyAnim");
	}
	
	IEnumerator bunnyAnim()
	{
		// Drawn once before the loop, so every cycle reuses the same random pause.
		float randomTime = Random.Range(randomMin, randomMax);
		// Each cycle is two hops, a paw, a hop with a half turn, another hop, a pause, a paw, and
		// a turn back to the original facing.
		while (bunnyAlive)		//makes script stop running on bunny death
		{
			yield return new WaitForSeconds(randomTime);
			iTween.MoveBy(gameObject, iTween.Hash("x",-Distance, "time",speed, "easeType",iTween.EaseType.linear));	//jump
			packedSprite.DoAnim("lollop");		//add jump animation
			yield return new WaitForSeconds(1.5f);
			iTween.MoveBy(gameObject, iTween.Hash("x",-Distance, "time",speed, "easeType",iTween.EaseType.linear));	//jump
			packedSprite.DoAnim("lollop");		//add jump animation
			yield return new WaitForSeconds(1.5f);
			packedSprite.DoAnim("Paw");
			yield return new WaitForSeconds(4f);
			iTween.MoveBy(gameObject, iTween.Hash("x",-Distance, "time",speed, "easeType",iTween.EaseType.linear));	//jump
			transform.rotation *= Quaternion.Euler(new Vector3(0f, 180f, 0f));
			packedSprite.DoAnim("lollop");		//add jump animation
			yield return new WaitForSeconds(1.5f);
			iTween.MoveBy(gameObject, iTween.Hash("x",-Distance, "time",speed, "easeType",iTween.EaseType.linear));	//jump
			packedSprite.DoAnim("lollop");		//add jump animation
			yield return new WaitForSeconds(randomTime);
			packedSprite.DoAnim("Paw");
			yield return new WaitForSeconds(4f);
			transform.rotation *= Quaternion.Euler(new Vector3(0f, 180f, 0f));
		}
	}
	
	void Die()
	{
		bunnyAlive = false;
		packedSprite.DoAnim("Death");
		confetti.Play();
		StartCoroutine("delayDeath");
		stopDoingStuff();
	}
	
	void stopDoingStuff()
	{
		// Stopping by name works because the coroutine was started with its string name.
		StopCoroutine("bunnyAnim");
	}
	
	IEnumerator delayDeath()
	{
		yield return new WaitForSeconds(7f);
		Destroy(gameObject);
	}
	
	//Damage
	public void TakeDamage()
	{
		health--;
		if (health <= 0)
		{
			// The values run 0 to 9, so the second cheer plays about one time in ten.
			int rand = Random.Range(0,10);
			if (rand == 9)
				audio.PlayOneShot(yay[1]);
			else
				audio.PlayOneShot(yay[0]);
			Die();
			stopDoingStuff();
		}
		
	}
}
