/*
 * Fills the sibling Text component once, in Awake, with the localized string for textId.
 */
using String_Manager;
using UnityEngine;
using UnityEngine.UI;

public class LanguageComponent : MonoBehaviour 
{
    public TextIds textId;
	
	void Awake () 
    {
		gameObject.GetComponent<Text> ().text =TextLoaderManager.GetText (textId.ToString (), true);
	}
}
