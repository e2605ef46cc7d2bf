/*
 * Moves a crow toward its target once Go is received, turning its child sprite to match the travel
 * direction. On reaching the target, it switches to the exit, sends Go to the bots object and
 * destroys the reached object.
 */
using UnityEngine;

public class RedHerringCrow : Entity {

	public bool CrowEnabled;
	
	public Transform target;
	public Transform exit;
	
	public GameObject bots;
	
	public int Damage = 1;
	
	private Vector3 moveVector;
	private float angle;
	
	private GameObject sprite;
	
	// Use this for initialization
	void Start () 
	{
		sprite = transform.GetChild(0).gameObject;
		speed = 5f;
		base.Start();
	}
	
	void Go()
	{
		CrowEnabled = true;
		Debug.Log("Crow GO!");
	}
	
	// Update is called once per frame
	void Update () {
		if(CrowEnabled && target != null)
			{
			currentDirection = getDirection(up);
			SetSpriteDirection();
			LookAtTargetNew(target.position);
			Walk(Time.deltaTime);
		}
	}
	
	private void SetSpriteDirection()
	{
		// Rotates only the child sprite about z, so its facing is set apart from the parent's
		// movement; for example, East gives 270 degrees and South gives 0.
		switch(currentDirection)
			{
			case Entity.Direction.North:
				sprite.transform.eulerAngles = new Vector3(0,0,180);
				// N 
				break;
			case Entity.Direction.South:
				sprite.transform.eulerAngles = new Vector3(0,0,0);
				// S
				break;
			case Entity.Direction.West:
				sprite.transform.eulerAngles = new Vector3(0,0,90);
				// W
				break;
			case Entity.Direction.East:
				sprite.transform.eulerAngles = new Vector3(0,0,270);
				// E
				break;
			case Entity.Direction.NE:
				sprite.transform.eulerAngles = new Vector3(0,0,135);
				break;
			case Entity.Direction.NW:
				sprite.transform.eulerAngles = new Vector3(0,0,180);
				break;
			case Entity.Direction.SE:
				sprite.transform.eulerAngles = new Vector3(0,0,45);
				break;
			case Entity.Direction.SW:
				sprite.transform.eulerAngles = new Vector3(0,0,225);
				break;
			}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Reaching the target sends the crow on to exit and starts the bots in the same frame.
		if(other.gameObject == target.gameObject)
		{
			target = exit;
			LookAtTargetNew(target.position);
			bots.BroadcastMessage("Go");
			Destroy(other.gameObject);
		}
	}
	
	/// <summary>
	/// Atan2 gives radians in -π..π, and the loops wrap any value outside that range. The result is
	/// in degrees, so (0, 1) gives 90 and (-1, 0) gives 180.
	/// </summary>
	float VectorToAngle(Vector3 vector)
	{

		float angle = Mathf.Atan2(vector.y, vector.x);
			while(angle < -Mathf.PI)
			{
				angle += 2 * Mathf.PI;
			}
			while(angle > Mathf.PI)
			{
				angle -= 2 * Mathf.PI;
			}
		return angle * Mathf.Rad2Deg;
	}
}
