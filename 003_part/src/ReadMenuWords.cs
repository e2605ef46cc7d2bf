/*
 * Returns menu text for a name from the menuWords resource. The XML is reparsed on each call, and
 * the language node's first child is scanned for a matching name attribute; otherwise the result
 * is an empty string.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public static class ReadMenuWords
{
  private static TextAsset menuWords = Resources.Load("menuWords", typeof(TextAsset)) as TextAsset;
  private static XmlDocument XMLDoc = new XmlDocument();

public static string ReadXML(string item){
	
	XMLDoc.LoadXml(menuWords.text);
	XmlNode items = XMLDoc.FirstChild;
	XmlNode languageNode = items.ChildNodes[Language.theLanguage.GetHashCode()];
	XmlNode itemsSection = languageNode.FirstChild;
	
	foreach (XmlNode node in itemsSection.ChildNodes){
		if(node.Attributes != null)
		{
			if(node.Attributes["name"].Value == item)
			{
				return node.InnerText;
			}
		}
	}
	return string.Empty;
}


}
