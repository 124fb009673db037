/*
 * Maps the device's system language to a supported language. French, Spanish, German, Italian and
 * Portuguese map to their own values, and every other system language falls through to English.
 */
using UnityEngine;

public class LanguageDetection : MonoBehaviour 
{
	public static SuportedLanguages GetDeviceLanguage()
	{

        if (Application.systemLanguage == SystemLanguage.French)
        {
            return SuportedLanguages.FR;
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            return SuportedLanguages.ES;
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            return SuportedLanguages.DE;
        }
        else if (Application.systemLanguage == SystemLanguage.Italian)
        {
            return SuportedLanguages.IT;
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            return SuportedLanguages.PT;
        }
        else
        {
            // Any language not matched above, including unknown ones, ends here.
            return SuportedLanguages.EN;
        }
	}
}
