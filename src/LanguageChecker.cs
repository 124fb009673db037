/*
 * Cycles the text loader's current language through the enum on a repeating timer, or, when auto
 * change is off, sets it to the inspector-chosen language on every frame.
 */
using UnityEngine;
using String_Manager;

public class LanguageChecker : MonoBehaviour 
{

	public TextIds currentTextId;
	public Font font;
	public SuportedLanguages currentLanguage;
	public bool autoChangeLanguage = true;
	public int speed = 1;
	public bool cutText;
	public float cutTextAt = 8.5f;
	bool autoChangeStarted;
	int languageIndex = 0;
	
	void Start () 
	{


	}
	
	// Update is called once per frame
	void Update () 
	{
	
		if (autoChangeLanguage)
		{
			if (autoChangeStarted == false)
			{
				autoChangeStarted = true;
				InvokeRepeating("ChangeLanguage", speed, speed);
			}
		}
		else
		{
			TextLoaderManager.SetCurrentLanguage (currentLanguage);
		}
	}

	void ChangeLanguage()
	{
		languageIndex++;

		// The index wraps from 13 back to 0, so enum values 0 to 13 are visited. The first call
		// moves to 1, so 0 appears only after a wrap.
		if (languageIndex > 13)
		{
			languageIndex = 0;
		}
		TextLoaderManager.SetCurrentLanguage ((SuportedLanguages)languageIndex);
		currentLanguage = TextLoaderManager.GetCurrentLanguage();
	}
}
