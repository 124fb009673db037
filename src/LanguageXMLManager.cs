/*
 * Loads a localization table from an XML text asset under Resources/XML into the static SavedItems
 * list, one XMLColumns per child of the document's first node. Each entry gets a slot for every
 * SuportedLanguages name, in enum order. An attribute whose name contains StringID sets the id,
 * and any other attribute fills the first language whose name it contains. Languages with no
 * attribute keep empty text.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System;

public class LanguageInfo
{
	public SuportedLanguages language;
	public string text;

	public LanguageInfo(SuportedLanguages _language, string _text)
	{
		language = _language;
		text = _text;
	}
}	


public class LanguageXMLManager
{	
	public static List<XMLColumns> SavedItems = new List<XMLColumns>();
	

	public static void Load(string xmlName)
	{
		TextAsset tmpAsset = Resources.Load<TextAsset>("XML/" + xmlName);


		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, external resources are not resolved.
		xmlDoc.XmlResolver = null;
		SavedItems = new List<XMLColumns>();

		xmlDoc.LoadXml(tmpAsset.text);

		XmlNode parentNode = xmlDoc.FirstChild;

		string[] languages = Enum.GetNames(typeof(SuportedLanguages));


		for (int i = 0; i < parentNode.ChildNodes.Count; i++)
		{
			//Node layer
			XmlAttributeCollection xmlMap = parentNode.ChildNodes[i].Attributes;

			XMLColumns col = new XMLColumns();
			//fill needed languages

			for (int k = 0; k < languages.Length; k++)
			{
				col.languageInfo.Add(new LanguageInfo((SuportedLanguages)Enum.Parse(typeof(SuportedLanguages), languages[k]), string.Empty));
			}



			//Columns
			for (int j = 0; j < xmlMap.Count; j++)
			{
				//Cell Text				
				if (xmlMap[j].LocalName.Contains("StringID"))
				{
					col.stringID = xmlMap[j].Value;
				}
				else
				{
					for (int k = 0; k < languages.Length; k++)
					{
						if (xmlMap[j].LocalName.Contains(languages[k])) 
						{
							col.languageInfo[k].text = xmlMap[j].Value;
							// Ends the language search after the first name match.
							k = languages.Length;
						}
					}
				}
			}


			CheckIfMissingSomeLanguage(col);
			SavedItems.Add(col);

		}


	}


	static void CheckIfMissingSomeLanguage(XMLColumns col)
	{
		for (int i = 0; i < col.languageInfo.Count; i++)
		{
			if (col.languageInfo[i].text == string.Empty)
			{
			}
		}
	}

}
