/*
 * Wanders a butterfly to random points within one unit of its start on x and y, moving at 2 units
 * per second. It picks a new target on arrival and starts its flying animation after a random
 * delay.
 */
using UnityEngine;
using System.Collections;

public class Butterfly : MonoBehaviour {
	PackedSprite packedSprite;
	
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;
	private float speed = 2;
	public float xPos;
	public float yPos;
	
	private Vector3 target;
	private Transform myTransform;
	
	// Use this for initialization
	void Awake () {
		myTransform = transform;
		packedSprite = GetComponent<PackedSprite>();
	}
	
	void Start() {
		xMin = -1;
		xMax = 1;
		yMax = 1;
		yMin = -1;
		
		xPos = myTransform.localPosition.x;
		yPos = myTransform.localPosition.y;
		
		// With a start at (5, 3), the bounds become x from 4 to 6 and y from 2 to 4.
		xMin = xPos + xMin;
		xMax = xPos + xMax;
		yMin = yPos + yMin;
		yMax = yPos + yMax;
		
		target = GetNewPos();
		
		StartCoroutine("Fly");
	}
	
	/// <summary>
	/// Repeats the setup from world position for copies spawned by Bush, which broadcasts this
	/// right after instantiating.
	/// </summary>
	public void GetStartPos()
	{
		xMin = -1;
		xMax = 1;
		yMax = 1;
		yMin = -1;
		
		xPos = myTransform.position.x;
		yPos = myTransform.position.y;
		Debug.Log(myTransform.position.ToString());
		xMin = xPos + xMin;
		xMax = xPos + xMax;
		yMin = yPos + yMin;
		yMax = yPos + yMax;
		
		target = GetNewPos();
		
		StartCoroutine("Fly");
	}
	
	// Update is called once per frame
	void Update () {
		//moves towards a random location
		myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, target, speed * Time.deltaTime);
		// The 0.1 tolerance picks the next target just before arrival instead of waiting for an
		// exact match.
		if(Vector3.Distance(myTransform.localPosition, target) <= 0.1f)
			target = GetNewPos();
	}
	
	Vector3 GetNewPos()
	{
		return new Vector3(Random.Range(xMin, xMax), Random.Range(yMin, yMax), myTransform.localPosition.z);
	}
	
	public IEnumerator Fly()
	{
		// The random delay of up to 2 seconds keeps several butterflies from flapping in sync.
		yield return new WaitForSeconds(Random.Range(0,2f));
		packedSprite.DoAnim("Flying");
	}
}
