/*
 * Exit confirmation: "YesButton" quits the application, "NoButton" closes the popup and
 * "MoreGamesButton" opens a store page listing more games.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ExitPopup : GenericPopup
{
	[SerializeField]
	Text titleText;
	[SerializeField]
	Text takeALookText;

	public override void Start ()
	{
		base.Start ();
		// The localized title gets "!" appended, and the second line appends a fixed name after
		// the localized phrase.
		titleText.text = TextLoaderManager.GetText (TextIds.CoolGames.ToString (), true) + "!";
		takeALookText.text = TextLoaderManager.GetText (TextIds.TakeALookAtMoreGames.ToString (), true) + " Selvonex";
	}

	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		if (button.name == "NoButton") {
			ClosePopup (true);
		}
		if (button.name == "YesButton") {
			Application.Quit ();
		}
		if (button.name == "MoreGamesButton") {
			Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
		}
	}
}
