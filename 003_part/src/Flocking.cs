/*
 * Moves a group of child enemies as a flock. Each child's place and its
 * EnemyBehaviour_SparkoBot.moveVector feed four steering rules: separation, cohesion toward the
 * others' average position, velocity matching, and approach to the Hero. Awake tells each child it
 * is flocking. Update applies only the separation rule on top of each child's own moveVector.
 * MoveEnemies sums all four rules after clamping speed with LimitVelocity.
 */
using UnityEngine;

public class Flocking : MonoBehaviour {
		
	public bool areWeFlocking = false;

	public float distanceToKeep;
	public float centreOfMassMovement;
	public float amountOfVelocity;
	public float moveTowardsAmount;
		
	public void Awake () {
		
		if(areWeFlocking){
			
			int childs = transform.GetChildCount();
			for (int i = 0; i < childs; i++ ) {
				GameObject child = transform.GetChild(i).gameObject;
				// BroadcastMessage sends "Flocking" with true to the child and all of its
				// descendants.
				child.BroadcastMessage("Flocking", true);
			}
		}
	}
	
	public void  Update (){				

		if(areWeFlocking){
			int childs = transform.GetChildCount();
			for (int i = 0; i < childs; i++ ) {
				
				GameObject child = transform.GetChild(i).gameObject;
				Vector3 keepDistanceVector = 	keepDistance(child);
				
				// Only the separation term is multiplied by Time.deltaTime; moveVector is passed
				// to Move as it stands.
				child.GetComponent<CharacterController>().Move( child.GetComponent<EnemyBehaviour_SparkoBot>().moveVector + keepDistanceVector * Time.deltaTime);			
			}
		}
	}
	
	private void MoveEnemies () {
		
		int childs = transform.GetChildCount();
		// The Hero is looked up by tag on each call and feeds moveTowards for every child.
		GameObject hero = GameObject.FindGameObjectWithTag("Hero");
		
		for (int i = 0; i < childs; i++ ) {
			
			Vector3 moveToPosition = Vector3.zero;
			
			GameObject child = transform.GetChild(i).gameObject;
			
			Vector3 keepDistanceVector = 	keepDistance(child);
			Vector3 matchVelocityVector =	matchVelocity(child);
			Vector3 centreOfMassVector = 	centreOfMass(child);
			Vector3 moveTowardsVector = 	moveTowards(hero, child);
			
			// The speed is clamped before the rules are summed, and the clamped moveVector is what
			// later matchVelocity calls read.
			LimitVelocity(child);				
			
			moveToPosition += keepDistanceVector + matchVelocityVector + centreOfMassVector + moveTowardsVector;			
			
			child.GetComponent<CharacterController>().Move(moveToPosition);	
		}		
	}
	
	/// <summary>
	/// Each neighbour closer than distanceToKeep adds its offset with the sign flipped. For
	/// example, a neighbour 1 unit along +x with distanceToKeep 2 gives (-1,0,0), pushing this
	/// enemy away.
	/// </summary>
	public Vector3 keepDistance (GameObject enemy){		//keep everybody from getting too close
		
		Vector3 keepDistanceVector = Vector3.zero;
		
		int childs = transform.GetChildCount();
		for (int i = 0; i < childs; i++) {
			GameObject child = transform.GetChild(i).gameObject;
			if(child != enemy)
				if(Vector3.Magnitude(child.transform.position - enemy.transform.position) < distanceToKeep)
					keepDistanceVector -= (child.transform.position - enemy.transform.position);
		}	
		
		return keepDistanceVector;
	}
	
	public Vector3 moveTowards (GameObject hero, GameObject enemy) {	// move towards the target which is currently the hero
		// A larger moveTowardsAmount gives a gentler pull. For example, the hero 10 units along +x
		// with an amount of 100 gives (0.1,0,0).
		return (hero.transform.position - enemy.transform.position) / moveTowardsAmount;
	}
	
	public Vector3 centreOfMass (GameObject enemy) {		// also move towards the centre of the flock of enemies
		
		Vector3 centreOfMass = Vector3.zero;
		int childs = transform.GetChildCount();
		for (int i = 0; i < childs; i++) {
			
			GameObject child = transform.GetChild(i).gameObject;			
			if(child != enemy){
				centreOfMass += child.transform.position;
			}			
		}
		
		// The enemy itself is left out, so the others are averaged over childs - 1; a lone enemy
		// is its own centre.
		if (childs > 1)
			centreOfMass /= childs - 1;
		else
			centreOfMass = enemy.transform.position;
						
		// For example, others at (0,0,0) and (4,0,0) and the enemy at (2,0,2) give a centre of
		// (2,0,0), so the result is (0,0,-2) divided by centreOfMassMovement.
		return (centreOfMass - enemy.transform.position) / centreOfMassMovement;
	}
	
	public Vector3 matchVelocity (GameObject enemy) {
		
		Vector3 averageVelocity = Vector3.zero;
		int childs = transform.GetChildCount();
		for (int i = 0; i < childs; i++) {
			
			GameObject child = transform.GetChild(i).gameObject;			
			if(child != enemy) {
				averageVelocity += child.GetComponent<EnemyBehaviour_SparkoBot>().moveVector;
			}
		}
		
		// The enemy itself is left out, as in centreOfMass; a lone enemy matches its own velocity.
		if (childs > 1)
			averageVelocity /= childs - 1;
		else
			averageVelocity = enemy.GetComponent<EnemyBehaviour_SparkoBot>().moveVector;
		
		// The result steers toward the flock's average moveVector; a lone enemy gets zero.
		return (averageVelocity - enemy.GetComponent<EnemyBehaviour_SparkoBot>().moveVector) / amountOfVelocity;
		
	}
	
	public void LimitVelocity (GameObject enemy){
		
		float maxVelocity = 10;
		// The vector is rescaled to length 10 in the same direction and written back to the
		// component. For example, (30,0,40), whose length is 50, becomes (6,0,8).
		if(Vector3.Magnitude(enemy.GetComponent<EnemyBehaviour_SparkoBot>().moveVector) > maxVelocity)
			enemy.GetComponent<EnemyBehaviour_SparkoBot>().moveVector = enemy.GetComponent<EnemyBehaviour_SparkoBot>().moveVector / Vector3.Magnitude(enemy.GetComponent<EnemyBehaviour_SparkoBot>().moveVector) * maxVelocity;
	}
}
