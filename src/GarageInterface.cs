/*
 * Drives the garage screen: it shows the player's money and XP, sets localized button captions,
 * and sends each button tap, matched by the GameObject name, to a popup, another interface or a
 * scene. A rewarded-video countdown comes from a time manager; while it runs, ShowRemainingTime
 * repeats every 0.3 s to print the remaining time. When the countdown ends, the ready callback
 * raises a static event, and its handler stops the repeating and shows the watch caption. The
 * money labels refresh when a popup closes, or when the static money event fires while a shop
 * popup this screen opened is up. Both static event handlers are detached in OnDestroy.
 */
using Stores;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class GarageInterface : GenericInterfaceController
{

    [SerializeField]
    private Text coinsValueText;
    [SerializeField]
    private Text creditsValueText;
    [SerializeField]
    private Text xpValueText;
    [SerializeField]
    private Text watchText;
    [SerializeField]
    private Text changePlaneText;
    [SerializeField]
    private Text customizeText;
    [SerializeField]
    private Text mapText;
    [SerializeField]
    private Text flyText;
    [SerializeField]
    private Image newPlaneImage;

    #region DailyReward Variables
    /// <summary>
    /// Replaced on every Check or Renew call and read by ShowRemainingTime, so it must be assigned
    /// before the repeating poll starts.
    /// </summary>
    internal TimeManager rewardedVideoTimeManager;
    /// <summary>
    /// Six hours, used as the duration of every time manager created here.
    /// </summary>
    private TimeSpan timeToWatchRewardedVideo = new TimeSpan(06, 0, 0);
    #endregion

    #region EVENTS

    public delegate void CanWatchRewardedVideo();
    /// <summary>
    /// Static, so a handler stays attached after its garage instance is gone unless it is removed,
    /// which OnDestroy does.
    /// </summary>
    public static event CanWatchRewardedVideo onCanWatchRewardedVideo;

    /// <summary>
    /// Triggers the can watch rewarded video event.
    /// </summary>
    public static void TriggerCanWatchRewardedVideoEvent()
    {
        // Raising an event with no subscribers would throw a NullReferenceException, so the null
        // check guards the call.
        if (onCanWatchRewardedVideo != null)
            onCanWatchRewardedVideo();
    }

    public delegate void MoneyChanged();
    /// <summary>
    /// The garage listens to this only from a Credits or Coins tap until the next PopupWasClosed.
    /// </summary>
    public static event MoneyChanged onMoneyChanged;

    public static void TriggerMoneyChangedEvent()
    {
        if (onMoneyChanged != null)
            onMoneyChanged();
    }

    #endregion

    public override void Awake()
    {
        base.Awake();
        Singleton<LevelManager>.Instance.tiltCalibrated = false;
        RefreshPlayerStats();
        changePlaneText.text = TextLoaderManager.GetText(TextIds.ChangePlane.ToString(), true);
        customizeText.text = TextLoaderManager.GetText(TextIds.Customize.ToString(), true);
        mapText.text = TextLoaderManager.GetText(TextIds.Map.ToString(), true);
        flyText.text = TextLoaderManager.GetText(TextIds.Fly.ToString(), true);
        // The new-plane marker shows while NewPlaneShow is 1 or less, for example 0 or 1, and is
        // hidden from 2 upward.
        if (GameStatus.NewPlaneShow <= 1)
        {
            newPlaneImage.gameObject.SetActive(true);
        }
        else {
            newPlaneImage.gameObject.SetActive(false);
        }
        #region DailyReward Subscribtions
        // The handler is attached before the check, so a ready callback raised during the check
        // already reaches this instance.
        onCanWatchRewardedVideo += DailyRewardPopup_onCanWatchRewardedVideo;
        CheckTimeForRewardedVideo();
        #endregion

        // Photo, Back and Fly hide this banner before they load the in-game interface.
        Advertisements.Instance.ShowBanner(BannerPosition.BOTTOM, BannerType.SmartBanner);
    }

    private void RefreshPlayerStats()
    {
        RefreshTotalCoins();
        RefreshTotalCredits();
        RefreshXP();
    }

    private void RefreshTotalCoins()
    {
        // The coins label shows TotalDollars; "N0" adds group separators and drops decimals, so
        // 12345 becomes "12,345" under an English culture.
        coinsValueText.text = GameStatus.TotalDollars.ToString("N0");
    }

    private void RefreshTotalCredits()
    {
        // The credits label shows TotalCoins.
        creditsValueText.text = GameStatus.TotalCoins.ToString("N0");
    }

    private void RefreshXP()
    {
        // A coloured "XP " prefix comes first, followed by the value, so 1500 becomes the coloured
        // prefix plus "1,500".
        xpValueText.text = GeneralFunctions.ColoredText("XP ", new Color32(0, 171, 235, 255)) + GameStatus.TotalXP.ToString("N0");
    }

    #region Daily Reward Methods

    private void DailyRewardPopup_onCanWatchRewardedVideo()
    {
        // CancelInvoke with no arguments cancels every pending Invoke on this MonoBehaviour,
        // including the ShowRemainingTime poll; without it the next tick would overwrite the
        // caption below.
        CancelInvoke();
        watchText.text = TextLoaderManager.GetText(TextIds.Watch.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.Video.ToString(), true);
    }

    internal void RenewTimeManager(bool writeInSave)
    {
        // Uses the same key as CheckTimeForRewardedVideo, but the caller chooses whether to write
        // to the save.
        rewardedVideoTimeManager = Singleton<GameManager>.Instance.TimeManagerWrapper.CreateNewTimeManager("RewardedVideo_Time", timeToWatchRewardedVideo, ReadyToWatchRewardedVideo, writeInSave);
        // No start delay and a 0.3 s interval, so the label updates about three times a second.
        InvokeRepeating("ShowRemainingTime", 0f, 0.3f);		
		// Blanks the caption until the poll writes the remaining time.
		watchText.text = string.Empty;
    }

    private void CheckTimeForRewardedVideo()
    {
        rewardedVideoTimeManager = Singleton<GameManager>.Instance.TimeManagerWrapper.CreateNewTimeManager("RewardedVideo_Time", timeToWatchRewardedVideo, ReadyToWatchRewardedVideo, false);
        // A saved entry means a countdown is under way, so polling starts and saving is switched
        // on for this manager.
        if (rewardedVideoTimeManager.CheckIfExistInSave())
        {
            InvokeRepeating("ShowRemainingTime", 0f, 0.3f);
            rewardedVideoTimeManager.InitWriteInSave();
            watchText.text = string.Empty;
        }
        else
        {
            // With no saved entry, the manager is expired at once and the watch caption is shown
            // directly.
            rewardedVideoTimeManager.TimeExipre();
            watchText.text = TextLoaderManager.GetText(TextIds.Watch.ToString(), true) + " " + TextLoaderManager.GetText(TextIds.Video.ToString(), true);
        }
    }

    private void ShowRemainingTime()
    {
        // The time manager's string is shown as it is, with no further formatting here.
        watchText.text = rewardedVideoTimeManager.GetRemainingTime();
    }

    private void ReadyToWatchRewardedVideo(string _name)
    {
        // The name argument is ignored; this only relays the callback to the static event.
        TriggerCanWatchRewardedVideoEvent();
    }

    #endregion

    public override void PerformClickActions(GameObject button, int id)
    {
        // Base handling runs before any name check; each branch matches a different name, so at
        // most one branch runs per tap.
        base.PerformClickActions(button, id);

        if (button.name == "PhotoButton")
        {
            Advertisements.Instance.HideBanner();
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            // The animation flag and the interface load are set before the picture starts.
            AssetsLoaderManager.stopAnimation = true;
            AssetsLoader.Load(GUIInterfaceNames.InGameInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
            Singleton<LevelManager>.Instance.StartTakingPicture();
        }
        if (button.name == "FacebookButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            FbFunctions.Instance.ShareOnFacebook(FacebookShareSuccess);
            
        }

        if (button.name == "GooglePlusButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            // Opens the share page in the external browser; nothing is recorded on return.
            Application.OpenURL("https://plus.google.com/share?url=https%3A//play.google.com/store/apps/details?id=com.selvonex.flightsim2018"); 
        }

        if (button.name == "SubscribeButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.SubscribePopup.ToString(), this);
        }

        if (button.name == "WatchVideoButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.DailyRewardPopup.ToString(), this);
        }

        // Back and Fly do the same work: hide the banner, load the in-game interface and disable
        // the garage.
        if (button.name == "BackButton")
        {
            Advertisements.Instance.HideBanner();

            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(GUIInterfaceNames.InGameInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
            Singleton<LevelManager>.Instance.DisableGarage();
        }

        if (button.name == "FlyButton")
        {
            Advertisements.Instance.HideBanner();

            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(GUIInterfaceNames.InGameInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
            Singleton<LevelManager>.Instance.DisableGarage();
        }

        if (button.name == "CreditsButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
            // Attached only while the shop popup is open, so purchases refresh the labels at once;
            // PopupWasClosed detaches it.
            onMoneyChanged += GarageInterface_onMoneyChanged;
        }

        if (button.name == "CoinsButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString(), this);
            onMoneyChanged += GarageInterface_onMoneyChanged;
        }

        if (button.name == "MainMenuButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            SoundLoader.StopFxSounds();
            AssetsLoader.Load(SceneNames.TitleScreen.ToString(), GUIInterfaceNames.TitleScreenInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
        }

        if (button.name == "SosButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.SOSPopup.ToString(), this);
        }

        if (button.name == "ProgressButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.StatisticsPopup.ToString(), this);
        }

        if (button.name == "ChangePlaneButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(GUIInterfaceNames.BuyPlanesInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation, false);
        }

        if (button.name == "CustomizeButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(GUIInterfaceNames.CustomizeInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseInterfaceAnimation, false);
        }

        if (button.name == "MapButton")
        {
            SoundLoader.AddFxSound(SoundNames.ButtonGenericTap, false);
            AssetsLoader.Load(PopupNames.MapPopup.ToString(), this);
        }

        if (button.name == "ARButton")
        {
            Debug.Log("AR");
            // The static start location tells the AR interface that it was entered from the game.
            ARInterface.startLocation = StartLocation.Game;

            Singleton<GameManager>.Instance.Analytics.NewDesignEvent("AugmentedReality:Garage");

            AssetsLoader.Load(SceneNames.ARScene.ToString(), GUIInterfaceNames.ARInterface.ToString(), InterfaceLoadingType.UseLoadingScreen, false);
        }
    }

    private void FacebookShareSuccess()
    {
        Debug.Log("SHARE CU SUCCESS");
        // The share flag is stored only when the share callback reports success.
        GameStatus.ShareOnFacebook = true; 
    }

    public override void PopupWasClosed(string name)
    {
        base.PopupWasClosed(name);
        // Runs for every popup, not only shops; removing a handler that is not attached leaves the
        // event unchanged.
        onMoneyChanged -= GarageInterface_onMoneyChanged;
        RefreshPlayerStats();
        // Paired with PopupIsActive, which sets the flag while a popup is up.
        Singleton<GarageProperties>.Instance.otherInputCameraIsActive = false;
        // If the SOS popup closes with LevelManager's SOS flag set, the garage is left for the
        // in-game interface.
        if (name == PopupNames.SOSPopup.ToString() && Singleton<LevelManager>.Instance.SOS)
        {
            AssetsLoader.Load(GUIInterfaceNames.InGameInterface.ToString(), LoadingType.Interface, InterfaceLoadingType.UseLoadingScreen, false);
            Singleton<LevelManager>.Instance.DisableGarage();
        }
    }

    public override void PopupIsActive(GenericPopup popupScript)
    {
        base.PopupIsActive(popupScript);
        Singleton<GarageProperties>.Instance.otherInputCameraIsActive = true;
    }

    #region events

    void GarageInterface_onMoneyChanged()
    {
        RefreshPlayerStats();
    }

    #endregion

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The static events would otherwise keep this destroyed instance's handlers and run them
        // against destroyed Text components.
        onMoneyChanged -= GarageInterface_onMoneyChanged;
        onCanWatchRewardedVideo -= DailyRewardPopup_onCanWatchRewardedVideo;
    }
}
