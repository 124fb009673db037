/*
 * Runs the title screen: sets labels by whether a save exists, toggles planar floor reflection by
 * quality level, shows a banner ad and starts a random music loop. Once the interface has loaded,
 * MakeActions may open a rating or special offer popup. Every popup close runs it again, so the
 * buttons are enabled only when neither popup is due. Clicks are matched by GameObject name and
 * log analytics, play a tap sound, or open popups, scenes or share targets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenInterface : GenericInterfaceController
{
	[SerializeField]
	private Text careerText;
	[SerializeField]
	private Text newGameText;

	private GameObject floorGarage;
	private bool newGame;
    private int specialOfferFrequency = 2;

    public override void Start()
    {
        base.Awake();
        // Finds the garage floor by object name; its PIDI_PlanarReflection is enabled only at High
        // quality.
        floorGarage = GameObject.Find("FS_Airport_Garage_Ground");
        RefreshTexts();
		if (Singleton<GameManager>.Instance.SettingsManager.QualityLevel != QualityLevel.High)
		{
			floorGarage.GetComponent<PIDI_PlanarReflection>().enabled = false;
		}
		else
		{
			floorGarage.GetComponent<PIDI_PlanarReflection>().enabled = true;
		}
        Advertisements.Instance.ShowBanner(BannerPosition.BOTTOM, BannerType.SmartBanner);
        // Random.Range with int bounds excludes the maximum, giving Music1, Music2 or Music3;
        // Enum.Parse throws if SoundNames lacks that name.
        string musicName = "Music" + UnityEngine.Random.Range(1, 4).ToString();
        SoundNames soundName = (SoundNames)Enum.Parse(typeof(SoundNames), musicName);
        SoundLoader.AddLoopSound(soundName);

    }

    public override void AllWasLoaded()
    {
        // Removes itself from the static event first, so later interface loads don't run this
        // again.
        AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
        MakeActions();
    }

    private void MakeActions()
    {
        // The quotient reaches 1 once entries reach the frequency. The counter is reset and saved
        // so the prompt waits a full cycle again, and the session flag blocks a repeat when
        // closing the popup reruns this method.
        if (!GameStatus.RateSeen && !GameStatus.rateWasSeenThisSession && GameStatus.NumberOfGameEntries / GameStatus.frequencyToShowRatePopup >= 1)
        {
            GameStatus.rateWasSeenThisSession = true;
            GameStatus.NumberOfGameEntries = 0;
            GameStatus.SaveGameStatus();
            AssetsLoader.Load(PopupNames.RatePopup.ToString(), this);
            return;
        }
        else if (GameStatus.NumberOfGameEntriesToShowSpecialOffer < 6 && !GameStatus.CanShow(ShowOneTime.TutorialGetLicence) && GameStatus.NumberOfGameEntriesToShowSpecialOffer % specialOfferFrequency == 1 && !Singleton<GameManager>.Instance.specialOfferWasSeen)
        {
            Singleton<GameManager>.Instance.specialOfferWasSeen = true;
            AssetsLoader.Load(PopupNames.SpecialOfferPopup.ToString(), this);
        }
        else EnableButtons();
    }


    private void RefreshTexts()
	{
		// With no save, the career button reads as a new game, progress is cleared and the
		// separate new game button's parent is hidden.
		if (!GameStatus.HasSave())
		{
			careerText.text = TextLoaderManager.GetText(TextIds.New.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.Game.ToString(), true); 			
            newGame = true;
			GameStatus.ClearProgress();
			newGameText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			careerText.text = TextLoaderManager.GetText(TextIds.Continue.ToString(), true);
			newGameText.text = TextLoaderManager.GetText(TextIds.New.ToString(), true) + "\n" + TextLoaderManager.GetText(TextIds.Game.ToString(), true);
		}
	}

	public override void EnableButtons()
	{
		// Reapplies labels and reflection each time buttons are enabled again, so changes made
		// while a popup was open show up.
		base.EnableButtons();
		RefreshTexts();
		if (Singleton<GameManager>.Instance.SettingsManager.QualityLevel != QualityLevel.High)
		{
			floorGarage.GetComponent<PIDI_PlanarReflection>().enabled = false;
		}
		else
		{
			floorGarage.GetComponent<PIDI_PlanarReflection>().enabled = true;
		}
	}

	public override void PerformClickActions(GameObject button, int id)
	{
		base.PerformClickActions(button, id);
		// These are separate ifs, not else-if, so every check runs; each button name must be
		// unique to get one action per click.
		if (button.name == "ARButton")
		{
			Debug.Log("AR");
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("AugmentedReality:TitleScreen");
			ARInterface.startLocation = StartLocation.TitleScreen;
            AssetsLoader.Load(SceneNames.ARScene.ToString(), GUIInterfaceNames.ARInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
		}
		if (button.name == "FacebookButton")
		{
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            FbFunctions.Instance.ShareOnFacebook(FacebookShareSuccess);

        }
        if (button.name == "GooglePlusButton")
		{
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            Application.OpenURL("https://plus.google.com/share?url=https%3A//play.google.com/store/apps/details?id=YOUR_APP_ID");
		}
		if (button.name == "CloudSaveButton")
		{
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("TitleScreen:CloudSaveButton");
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.CloudPopup.ToString(), this);
		}
		if (button.name == "ExitButton")
		{
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("TitleScreen:ExitButton");
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
			AssetsLoader.Load(PopupNames.ExitPopup.ToString(), this);
		}
		if (button.name == "AboutButton")
		{
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("TitleScreen:AboutButton");
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.AboutPopup.ToString(), this);
		}
		if (button.name == "MoreGamesButton")
		{
            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("TitleScreen:MoreGamesButton");
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);

            Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
        }
        if (button.name == "InstallGamesButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.InstallGamesPopup.ToString(), this);
        }
        if (button.name == "SettingsButton")
		{
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            AssetsLoader.Load(PopupNames.SettingsPopup.ToString(), this);
		}
		if (button.name == "CareerButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
            Advertisements.Instance.HideBanner();
            // newGame comes from RefreshTexts: a fresh player goes to the map popup, otherwise the
            // game scene loads from the checkpoint.
            if (newGame)
            {
				GameStatus.currentLoadingOption = LoadGameOptions.NewGame;
				AssetsLoader.Load(PopupNames.MapPopup.ToString(), this);
		}
            else
            {
				GameStatus.currentLoadingOption = LoadGameOptions.LoadFromCheckpoint;
				AssetsLoader.Load(SceneNames.Game.ToString(), GUIInterfaceNames.InGameInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
			}
		}
		if (button.name == "NewGameButton")
		{
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap);
			// Marks the next load as a new game, then asks for confirmation in a popup.
			GameStatus.currentLoadingOption = LoadGameOptions.NewGame;
			AssetsLoader.Load(PopupNames.AreYouSurePopup.ToString(), this);
		}

	}

    /// <summary>
    /// Callback passed to the share call; records that the player has shared.
    /// </summary>
    private void FacebookShareSuccess()
    {
        Debug.Log("SHARE CU SUCCESS");
        GameStatus.ShareOnFacebook = true;
    }

    public override void PopupWasClosed(string name)
    {
        base.PopupWasClosed(name);
        // Running MakeActions after each close chains the rating and offer checks before the
        // buttons are enabled.
        MakeActions();
    }
}
