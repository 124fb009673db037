/*
 * Serves localized strings: ReadXML fills LanguageXMLManager's table, and GetText looks up an id
 * in the stored current language.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TextLoaderManager
{

    static SuportedLanguages currentLanguage;


    public static void ReadXML(string xmlName = "GameTextXML")
    {
		LanguageXMLManager.Load(xmlName);
    }

    public static SuportedLanguages GetCurrentLanguage()
    {
        return currentLanguage;
    }

	public static void SetCurrentLanguage(SuportedLanguages currentLang)
	{
		currentLanguage = currentLang; 
	}

	/// <summary>
	/// A linear search in which an entry with empty text for the current language is skipped; null
	/// comes back when no entry matches.
	/// </summary>
	public static string GetText(string stringId, bool upperCase = true)
	{
		upperCase = true;

		for (int i = 0; i < LanguageXMLManager.SavedItems.Count; i++)
		{

			if (LanguageXMLManager.SavedItems[i].stringID == stringId)
			{
				string text = LanguageXMLManager.SavedItems[i].GetTextFromLanguage(currentLanguage);

				if (text != string.Empty)
				{
					if(upperCase)
						return text.ToUpper();
					
					return text;

				}
			}
		}

		return null;
	}

}
