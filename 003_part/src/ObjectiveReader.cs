/*
 * Looks up objective text from the objectives resource. The resource is loaded once, when the
 * class is first used, and reparsed into one shared XmlDocument on every call. Each lookup takes
 * the root's first child, then the language node at the position
 * Language.theLanguage.GetHashCode() gives, then an objective by position.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public static class ObjectiveReader
{
  private static TextAsset objectives = Resources.Load("objectives", typeof(TextAsset)) as TextAsset;
  private static XmlDocument XMLDoc = new XmlDocument();

public static string ReadXML(int objNum){
	
	XMLDoc.LoadXml(objectives.text);
	XmlNode items = XMLDoc.FirstChild;
	XmlNode languageNode = items.ChildNodes[Language.theLanguage.GetHashCode()];
	XmlNode foundOne = languageNode.ChildNodes[objNum];
	return foundOne.InnerText;

}

public static void NextObjective(){
	// Incremented before the lookup, so the text read is for the new number.
	Inventory.objectiveNo++;
	int objNum = Inventory.objectiveNo;
	XMLDoc.LoadXml(objectives.text);
	XmlNode items = XMLDoc.FirstChild;
	XmlNode languageNode = items.ChildNodes[Language.theLanguage.GetHashCode()];
	XmlNode foundOne = languageNode.ChildNodes[objNum];
	
	Debug.Log(foundOne.InnerText);
	Inventory.objective = foundOne.InnerText;
}

public static void SetObjective(int objectiveToSet){
	Inventory.objectiveNo = objectiveToSet;
	XMLDoc.LoadXml(objectives.text);
	XmlNode items = XMLDoc.FirstChild;
	XmlNode languageNode = items.ChildNodes[Language.theLanguage.GetHashCode()];
	XmlNode foundOne = languageNode.ChildNodes[objectiveToSet];
	Inventory.objective = foundOne.InnerText;
}


}
