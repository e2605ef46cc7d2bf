/*
 * Flies a projectile in a straight line toward the target given to Init. It damages the target on
 * arrival and removes itself after 4 seconds at most.
 */
using System.Collections;
using UnityEngine;

public class Projectile : MonoBehaviour
{
	
	private GameObject target;
	public float Speed;
	private Vector3 direction;
	
	public int damage = 1;
	
	// Use this for initialization
	private void Init(GameObject target)
	{
		this.target = target;
		Speed = 10f;
		
		// The direction is fixed here, so the shot does not follow a target that moves afterwards.
		direction = this.target.transform.position - this.transform.position;

		direction = new Vector3(direction.x, direction.y, 0);//so projectiles fly flat
       
		direction.Normalize();
		
		StartCoroutine(Die());
	}
	
	// Update is called once per frame
	private void Update()
	{	if (!IsPaused.isPaused)
		{
		transform.Translate(direction*Speed*Time.deltaTime);
		
		// The hit test ignores z: being within 2 units in the x-y plane counts as a hit, and then
		// TakeDamage goes to the target and its children.
		if(Vector2.Distance(new Vector2(target.transform.position.x, target.transform.position.y), new Vector2(transform.position.x, transform.position.y)) <= 2)
		{
			
			Debug.Log("Before TAke Damage");
			
			target.gameObject.BroadcastMessage("TakeDamage",damage);
			
				
			DestroyImmediate(this.gameObject);
		}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
	}
	
	IEnumerator Die()
	{
		yield return new WaitForSeconds(4);
		
		DestroyImmediate(this.gameObject);
		
	}
	
	void FindTarget()
	{
		if(target == null)
		{
			Debug.Log("Get Target");
			GameObject someObject = GameObject.Find("Target");
			
			Target someObjectsScript = (Target)someObject.GetComponent(typeof(Target));
			target = someObjectsScript.gameObject;
		}
	}
	
}
