/*
 * Fills the about popup's two-colour labels and localized privacy-policy text on start, then
 * routes each button click by the clicked GameObject's name, either closing the popup or opening a
 * fixed external page with Application.OpenURL. Routing depends only on names, so renaming a
 * button in the scene disconnects it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutPopup : GenericPopup
{
	[SerializeField]
	Text youtubeText;
	[SerializeField]
	Text privacyPolicyText;
	[SerializeField]
	Text selvonexTextText;

	public override void Start ()
	{
		base.Start ();
		// Each channel is a 0–255 value divided by 255 because Unity's Color takes 0–1 floats;
		// ColoredText wraps each half so the two parts render in different colours.
		youtubeText.text = "YOU".ColoredText(new Color(231.0f/255.0f, 46.0f/255.0f, 25.0f/255.0f)) 
			+ "TUBE".ColoredText (Color.white);
		
		privacyPolicyText.text = TextLoaderManager.GetText (TextIds.PrivacyPolicy.ToString (), true);

		selvonexTextText.text = "OVI".ColoredText(new Color(231.0f/255.0f, 46.0f/255.0f, 25.0f/255.0f)) 
			+ "LEX".ColoredText (Color.white);
	}

	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		// These are separate ifs rather than else-if, but each name matches only one branch, so
		// one action runs per click.
		if (button.name == "CloseButton") {
			ClosePopup (true);
		}
		if (button.name == "SelvonexButton") {
			Application.OpenURL ("http://www.selvonex.com/");
		}
		if (button.name == "FacebookButton") {
			Application.OpenURL ("https://fb.com/ovilexsoftware");
		}
		if (button.name == "InstagramButton") {
			Application.OpenURL ("https://www.instagram.com/selvonex/");
		}
		if (button.name == "YoutubeButton") {
			Application.OpenURL ("https://www.youtube.com/user/examplechannel");
		}
		if (button.name == "GooglePlusButton") {
			Application.OpenURL ("https://plus.google.com/+Selvonex/posts");
		}
		if (button.name == "PrivacyPolicyButton") {
			Application.OpenURL ("http://www.selvonex.com/privacy-policy/");
		}
	}
}
