/*
 * Runs an endless patrol from Awake: each loop moves the object down by bottomLimit and then up by
 * topLimit, playing a move animation for 4 seconds and an attack animation for 2 seconds on each
 * leg.
 */
using UnityEngine;
using System.Collections;

public class SparkoRandomMovement : MonoBehaviour {
	
	public GameObject sparko;
	
	public GameObject sparkoGO;
	public float topLimit;
	public float bottomLimit;
	
	private PackedSprite sparkoPS;
	private bool isWalking;
	
	private void Awake(){
		
		isWalking = true;
		sparkoPS = sparkoGO.GetComponent<PackedSprite>();
		StartCoroutine("WorkDelay");
		
	}

	IEnumerator WorkDelay () {
		
		while(isWalking)
		{
			// MoveBy moves by an offset, not to a position, so the object only returns to its
			// start each cycle when bottomLimit plus topLimit is zero.
			iTween.MoveBy(gameObject, new Vector3(0, bottomLimit, 0), 7f);
			sparkoPS.DoAnim ("moveDown");
			yield return new WaitForSeconds(4f);
			sparkoPS.DoAnim("attackDown");
			yield return new WaitForSeconds(2f);
			iTween.MoveBy(gameObject, new Vector3(0, topLimit, 0), 7f);
			sparkoPS.DoAnim ("moveUp");
			yield return new WaitForSeconds(4f);
			sparkoPS.DoAnim("attackUp");
			yield return new WaitForSeconds(2f);
		}
	}
}
