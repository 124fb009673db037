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
	bool auto;
	int nr = 0;
	
	void Start () 
	{


	}
	
	// Update is called once per frame
	void Update () 
	{
	
		if (autoChangeLanguage)
		{
			if (auto == false)
			{
				auto = true;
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
		nr++;

		if (nr > 13)
		{
			nr = 0;
		}
		TextLoaderManager.SetCurrentLanguage ((SuportedLanguages)nr);
		currentLanguage = TextLoaderManager.GetCurrentLanguage();
	}
}
