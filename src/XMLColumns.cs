/*
 * Holds one string ID's translations. Lookup returns the first entry for a language and throws if
 * none exists.
 */
using System.Collections.Generic;
using System.Linq;

public class XMLColumns 
{
    public string stringID;
    public List<LanguageInfo> languageInfo = new List<LanguageInfo>();

    public string GetTextFromLanguage(SuportedLanguages lang)
    {
        return languageInfo.First(cond => cond.language == lang).text;
    }
}
