/*
 * Turns an XML TextAsset into numbered dialogue lines. createDialogue parses it, picks the
 * language node and then the sectionNumber node, stores its children's text under keys from 1 and
 * broadcasts each line as BuildArray and then ArrayComplete. nextLine then steps through the
 * lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public class TextOutput : MonoBehaviour
{
	public string textToDisplay;
	private XmlDocument theXML = new XmlDocument();
	public Dictionary<int, string> theDictionary = new Dictionary<int, string> ();
	public int currentLineId;
	public object varToUse;
	public bool Display = false;
	public bool oldDude = false;
	public int sectionNumber;

	public void setSectionNumber (int s)
	{
		sectionNumber = s;
	}

	
	void Awake ()
	{

	}

	public void createDialogue (TextAsset xmlAsset)
	{
		readInXML (xmlAsset); 
		writeDictionary ();
		currentLineId = 1;
		textToDisplay = theDictionary [currentLineId];
		Display = false;
	}

	void readInXML (TextAsset xmlAsset)
	{
		theXML.XmlResolver = null;
		theXML.LoadXml (xmlAsset.text);
	}

	/// <summary>
	/// Clears first because createDialogue only adds, and Dictionary.Add throws on a key already
	/// present.
	/// </summary>
	public void newXML (TextAsset xml)
	{
		theDictionary.Clear ();
		createDialogue (xml);
	}

	void writeDictionary ()
	{
		// FirstChild is the document's first node, so the text must begin with the root element.
		XmlNode documentRoot = theXML.FirstChild;
		
		XmlNode languageNode = documentRoot.ChildNodes [Language.theLanguage.GetHashCode ()];
		XmlNode sectionNode = languageNode.ChildNodes [sectionNumber];
		// An out-of-range index yields null, so the index steps back once: with three sections, 3
		// becomes 2.
		if(sectionNode == null)
		{
			sectionNumber--;
			sectionNode = languageNode.ChildNodes[sectionNumber];
		}
		
		
		
		XmlNodeList nodedList = sectionNode.ChildNodes;
		
		for (int i = 0; i < nodedList.Count; i++) {
			theDictionary.Add (i + 1, nodedList [i].InnerText);
		}

		for (int i = 1; i <= theDictionary.Count; i++) {
			BroadcastMessage ("BuildArray", theDictionary [i]);
		}

		BroadcastMessage ("ArrayComplete");
	}
	
	void nextLine ()
	{
		currentLineId++;
		if (currentLineId <= theDictionary.Count) {
			textToDisplay = theDictionary [currentLineId];
		} else {
			Display = false;
			Debug.Log("Conversation Over");
		}
	}
}
