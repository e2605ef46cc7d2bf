/*
 * Fires ball objects in a given direction. Shoot launches the first Ball marked available, in
 * array order, with this shooter's Damage, and only while the player has the hurley and the game
 * is not paused.
 */
using UnityEngine;
	
	public class FlickShooter : MonoBehaviour {
		
		public int numOfBalls;
		public int currentBall;
		
		public GameObject[] Balls;
		
		public int Damage = 1;

		
		// Use this for initialization
		void  Start (){
			numOfBalls = Balls.Length;
		}
		
		
		public bool CanShoot () {
			for (int i = 0; i < Balls.Length; i++) {
				if(Balls[i].GetComponent<Ball>().available)
					return true;
			}
			return false;
		}
		
		public void Shoot ( Vector3 direction  ){
			
			if (Inventory.hasHurley && !IsPaused.isPaused){
				bool shooting = false;
				// The shooting flag lets only the first available ball fire; later balls are still
				// looped over but skipped.
				for (int i=0; i < Balls.Length; i++){				
					if(Balls[i].GetComponent<Ball>().available && !shooting) {
						Balls[i].GetComponent<Ball>().Shoot(direction, Damage);
						shooting = true;
					}
					
				}		
			}
			
		}
	}
