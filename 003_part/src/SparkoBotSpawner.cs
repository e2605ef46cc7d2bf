/*
 * Releases two groups in turn. Go sets activate, and each frame Activate eases the inactive Holder
 * toward this spawner until it is within one unit. When Holder has no children left, Holder2 is
 * brought in the same way. When Holder2 is empty too, the lift collider is enabled and the lift's
 * first animation plays.
 */
using UnityEngine;
 
public class SparkoBotSpawner : MonoBehaviour {
	public bool activate;
	public GameObject Holder;
	public GameObject Holder2;
	public GameObject hero;
	public GameObject[] sparkoBots;
	public GameObject[] sparkoBots2;
	public Collider liftCollider;
	public GameObject theLift;
	void Awake(){
		Holder.SetActiveRecursively(false);
		Holder2.SetActiveRecursively(false);
	}
	void Go()
	{
		activate = true;
	}
	void Update () {
		if(activate)
		{
			Activate();
		}
		if(Holder.transform.childCount == 0)
		{
			Activate2();
		}
		if(Holder2.transform.childCount == 0)
		{
			liftCollider.enabled = true;
			theLift.GetComponent<PackedSprite>().DoAnim(0);
		}
	}
	
	void Activate(){
		Holder.SetActiveRecursively(true);
		Holder.active = true;
		// SetActiveRecursively runs every frame while the holder moves, so it travels already
		// active.
		if( Vector3.Distance(transform.position, Holder.transform.position)> 1)
		{					
			MoveEm();
		}
		else
		{
			ActivateEm();
		}
	}
	void Activate2(){
		Holder2.SetActiveRecursively(true);
		Holder2.active = true;
		if( Vector3.Distance(transform.position, Holder2.transform.position)> 1)
		{					
			MoveEm2();
		}
		else
		{
			ActivateEm2();
		}
	}
	void MoveEm()
	{
		// Each frame covers 5 times the frame time of the remaining gap, about 8 percent at 60
		// frames per second. The holder therefore slows as it nears, and the one-unit threshold is
		// what ends the approach.
		Holder.transform.position += (transform.position - Holder.transform.position)* Time.deltaTime * 5;
	}
	void MoveEm2()
	{
		Holder2.transform.position += (transform.position - Holder2.transform.position)* Time.deltaTime * 5;
	}
	void ActivateEm()
	{
		Holder.SetActiveRecursively(true);
		activate = false;
	}
	void ActivateEm2()
	{
		Holder2.SetActiveRecursively(true);
		activate = false;
	}
}
