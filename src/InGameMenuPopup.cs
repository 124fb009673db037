/*
 * Pause menu. The garage button enables the level's garage and loads the garage interface behind a
 * loading screen. Resume closes the menu, and the four input buttons store a control scheme in
 * SettingsManager before closing. ShowAds counts calls and shows an interstitial on every
 * interstitialFrequency-th call when one is available and ads are not disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameMenuPopup : GenericPopup
{
	public override void PerformClickActionsPopup (GameObject button, int id)
	{
		base.PerformClickActionsPopup (button, id);

		if (button.name == "GarageButton") {
			Singleton<LevelManager>.Instance.EnableGarage ();
			AssetsLoader.Load (GUIInterfaceNames.GarageInterface.ToString (), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
		}
		if (button.name == "ResumeButton") {
			ClosePopup (true);
		}
		if (button.name == "KeyBoardButton") {
			// Each input choice closes the menu right after storing the selection.
			GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Keyboard;
			ClosePopup (true);
		}
		if (button.name == "ArrowsButton") {
			GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Arrows;
			ClosePopup (true);
		}
		if (button.name == "TiltButton") {
			GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Tilt;
			ClosePopup (true);
		}
		if (button.name == "JoystickButton") {
			GameManager.Instance.SettingsManager.SelectedInput = InputOptions.Joystick;
			ClosePopup (true);
		}
	}

	void ShowAds ()
	{
		// The counter goes up before the check. With a frequency of 3, calls 3, 6 and 9 qualify; a
		// qualifying call that shows no ad still advances the count.
		GameStatus.showInterstitialNumber++;
		if (GameStatus.showInterstitialNumber % GameStatus.interstitialFrequency == 0 
			&& Advertisements.Instance.IsInterstitialAvailable () 
			&& !GameStatus.AdsFree)  {
			Advertisements.Instance.ShowInterstitial (CompleteMethodInterstitial);
		}
	}

	void CompleteMethodInterstitial ()
	{
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
	}
}
