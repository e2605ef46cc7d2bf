/*
 * Declares a WebClient, two empty strings and an XmlDocument; Start and OnGUI have empty bodies.
 */
using UnityEngine;
using System.Xml;
using System.Net;

public class CheckGameUpdate : MonoBehaviour
{
	WebClient client;
	string source = string.Empty;
	string textToDisplay = string.Empty;
	XmlDocument XMLDoc = new XmlDocument();
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnGUI()
	{
		
	}
}
