/*
 * Cloud save menu whose labels are built from several localized words. The save or load button
 * records the chosen operation in GameStatus and closes the popup. The follow-up
 * SaveLoadCloudPopup opens from OnDestroy rather than from the click, so the operation is already
 * set when it loads. The closePopup flag carries that choice from the click to OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudPopup : GenericPopup
{
	[SerializeField]
	Text titleText;
	[SerializeField]
	Text saveGameText;
	[SerializeField]
	Text loadGameText;
	[SerializeField]
	Text loginText;
	bool closePopup = true;

	public override void Start ()
	{
		base.Start ();

		titleText.text = TextLoaderManager.GetText (TextIds.Cloud.ToString (), true)
		+ " " + TextLoaderManager.GetText (TextIds.Save.ToString (), true)
		+ " " + TextLoaderManager.GetText (TextIds.Game.ToString (), true);

		saveGameText.text = TextLoaderManager.GetText (TextIds.Save.ToString (), true)
		+ " " + TextLoaderManager.GetText (TextIds.Game.ToString (), true);

		loadGameText.text = TextLoaderManager.GetText (TextIds.Load.ToString (), true)
		+ " " + TextLoaderManager.GetText (TextIds.Game.ToString (), true);

		loginText.text = TextLoaderManager.GetText (TextIds.Login.ToString (), true)
		+ "/" + TextLoaderManager.GetText (TextIds.Register.ToString (), true);
	}

	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		// Reset on every click, so only the save and load branches leave it false; after the close
		// or login paths OnDestroy loads nothing.
		closePopup = true;

		if (button.name == "CloseButton") {
			AssetsLoader.Load (PopupNames.ParentPopup.ToString());
		}
		if (button.name == "SaveGameButton") {
			closePopup = false;
			GameStatus.saveLoadCloudOperation = Operation.Save;
			ClosePopup (true);
		}
		if (button.name == "LoadGameButton") {
			closePopup = false;
			GameStatus.saveLoadCloudOperation = Operation.Load;
			ClosePopup (true);
		}
		if (button.name == "LoginButton") {
			FbFunctions.Instance.CallFBLogin (FacebookLoginSuccess, FacebookLoginFail);
		}
	}

	void FacebookLoginSuccess ()
	{
	}

	void FacebookLoginFail ()
	{
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();

		if (!closePopup) {
			// The follow-up popup is attached to the interface that is current at destruction
			// time.
			AssetsLoader.Load (PopupNames.SaveLoadCloudPopup.ToString (), AssetsLoader.GetCurrentInterface ().GetComponent<GenericInterfaceController> ());
		}
	}
}
