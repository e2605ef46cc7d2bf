/*
 * Plays Anim1, Anim2 and optionally Anim3 on the PackedSprite in an endless loop with randomized
 * gaps. For bunnies it also uses iTween to slide the object left by Distance and back, with
 * two-second waits.
 */
using UnityEngine;
using System.Collections;

public class AnimationRandomizer : MonoBehaviour {
	
	private PackedSprite packedSprite;
	public string Anim1;
	public string Anim2;
	public string Anim3;
	public float minTime;
	public float maxTime;
	public float Distance;
	public float speed;
	public bool isBunny;
	
	void Awake ()
	{
		packedSprite = GetComponent<PackedSprite>();
	}
	// Use this for initialization
	void Start () {
		StartCoroutine("Randomizer");
		if(isBunny)
		{
			StartCoroutine("bunnyAnim");
		}
	}
	IEnumerator Randomizer()
	{
		while(true)
		{
			// One wait is drawn per cycle and reused for every gap, so a draw of 2.5 gives Anim1
			// at 2.5s, Anim2 at 5s and Anim3 at 7.5s into the cycle.
			float randomWait = Random.Range(minTime,maxTime);
			yield return new WaitForSeconds(randomWait);
			packedSprite.DoAnim(Anim1);
			yield return new WaitForSeconds(randomWait);
			packedSprite.DoAnim(Anim2);
			if(Anim3 != string.Empty)
			{
				yield return new WaitForSeconds(randomWait);
				packedSprite.DoAnim(Anim3);
			}
		}
	}
	
	IEnumerator bunnyAnim()
	{
		while(true)
		{
			yield return new WaitForSeconds(2);
			// MoveBy is relative and the two moves are opposite, so each pair nets zero
			// displacement.
			iTween.MoveBy(gameObject, iTween.Hash("x", -Distance, "time", speed, "easeType",iTween.EaseType.linear));
			
			yield return new WaitForSeconds(2);
			iTween.MoveBy(gameObject, iTween.Hash("x", Distance, "time", speed, "easeType",iTween.EaseType.linear));
		}
	}
}
