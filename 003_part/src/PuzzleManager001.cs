/*
 * Checks that triggers fire in the order given by solution. A full match destroys goal and opens
 * Gate, while any wrong trigger makes the puzzle unsolvable until Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleManager001 : MonoBehaviour {
	public GameObject Gate;
	public List<GameObject> triggers = new List<GameObject>();
	public List<GameObject> solution = new List<GameObject>();
	public bool solved = false;
	public bool solvable = true;
	private int solutionStep = 0;
	public GameObject goal;
	
	void Awake()
	{
		if (goal == null){
			Debug.Log ("Goal must be set in the editor");
		}
	}
	
	public void CheckSolution(GameObject trigger)
	{
		if(!solved && solvable)
		{
			if(solution[solutionStep] == trigger)
			{
				
				solutionStep++;
				// The last trigger was activated and was correct
				if(solutionStep == solution.Count)
				{
					Solved();
				}
			}
			else
			{
				// they have diverged from the solution
				solvable = false;
			}
			
		}
		
		// After a miss, steps still count, so the sound plays when as many triggers have fired as
		// the solution holds; with 3 steps, a wrong first trigger gives 1, and two more reach 3.
		if(!solvable)
		{
			// they lost, let them see the lights flicker
			solutionStep++;
			if(solutionStep == solution.Count)
			{
				audio.Play();
			}
		}
		
		
	}
	
	void Solved()
	{
		
		solved = true;
		Destroy(goal);
		Gate.GetComponent<Gate>().OpenGate();
	}
	public void Reset()
	{
		for(int i=0; i < triggers.Count; i++)
		{
			Debug.Log("Reseting");
			triggers[i].BroadcastMessage("Reset");
		}
		
		solutionStep = 0;
		
		solvable = true;
	}
}
