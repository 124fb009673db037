/*
 * Confirmation popup: "YesButton" hides the banner, discards saved progress and starts a new game
 * by loading the map popup, while "NoButton" only closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreYouSurePopup : GenericPopup
{
	[SerializeField]
	Text mainText;
	[SerializeField]
	Text yesText;
	[SerializeField]
	Text noText;


	public override void Start ()
	{
		base.Start ();
		mainText.text = TextLoaderManager.GetText (TextIds.YourProgressWillBeLost.ToString (), true);
		yesText.text = TextLoaderManager.GetText (TextIds.Yes.ToString (), true);
		noText.text = TextLoaderManager.GetText (TextIds.No.ToString (), true);
	}

	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		if (button.name == "YesButton") {
			Advertisements.Instance.HideBanner ();
			// Progress is cleared and the loading option is set to NewGame before the map popup
			// loads, so the map starts from the reset state.
			GameStatus.ClearProgress ();
			GameStatus.currentLoadingOption = LoadGameOptions.NewGame;
			AssetsLoader.Load (PopupNames.MapPopup.ToString ());
		}
		if (button.name == "NoButton") {
			ClosePopup (true);
		}
	}
}
