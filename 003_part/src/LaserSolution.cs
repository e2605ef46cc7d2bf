/*
 * Keeps a list of lit receivers that report to it and opens the puzzle's door once enough of them
 * are lit. Each receiver is stored once. Reaching NumberOfRecievers plays the win sound, enables
 * the level loader and starts a timed sequence: freeze the hero, pan to lookat, hide the items,
 * activate the door, pan back and disable this object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LaserSolution : MonoBehaviour
{
    public int NumberOfRecievers;
    public GameObject[] items;

    public Transform Door;

    public GameObject levelLoader;
    public GameObject lookat;

    public List<Transform> Recievers=new List<Transform>();

    void AddReciever(Transform theReciever)
    {
        // Contains guards against counting a receiver twice if it reports again while still lit.
        if (!Recievers.Contains(theReciever))
        {
            Recievers.Add(theReciever);
            CheckSolution();
        }
    }

    void RemoveReciever(Transform theReciever)
    {
        if (Recievers.Contains(theReciever))
        {
            Recievers.Remove(theReciever);
        }
    }
    
    void CheckSolution()
    {
        // The check runs only when a receiver is added, so removals never solve the puzzle. For
        // example, with NumberOfRecievers 3, the third distinct receiver added triggers Solved.
        if (Recievers.Count >= NumberOfRecievers)
        {
            Solved();
        }
    }

    void Solved()
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<QuestManager>().PlayWinSound();
		
        levelLoader.active = true;
        StartCoroutine("DoorDelay");
    }
    
    /// <summary>
    /// The timing is 1 second before the pan, 3 seconds before the items hide and the door
    /// activates, then 3 more seconds before the camera returns.
    /// </summary>
    private IEnumerator DoorDelay()
    {
		Hero.heroIsActive = false;
		
        yield return new WaitForSeconds(1.0f);
        Camera.mainCamera.GetComponent<CameraCode>().StartPan(lookat,false);
        yield return new WaitForSeconds(3.0f);

		
        foreach (GameObject go in items)
        {
			go.active = false;
        }

        Door.BroadcastMessage("Activate");

        yield return new WaitForSeconds(3.0f);
        Camera.mainCamera.GetComponent<CameraCode>().PanBackToHero();
		gameObject.active = false;		
    }
}
