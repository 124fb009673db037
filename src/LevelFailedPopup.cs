/*
 * Handles a crashed flight, deciding on start which recovery buttons work from the current loading
 * option; a crash anywhere also clears the landing type and saves the mission immediately. Restart
 * repairs the plane and either resets the level in place, when the current airport's
 * start-position object exists, or reloads the game scene. Rescue resets in place after a
 * completed rewarded video. Paid autolanding sets a flag that the ClosePopup override acts on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelFailedPopup : GenericPopup
{
    #region Variables

    [SerializeField]
    private Text jobFailedText;

    [SerializeField]
    private Text rescueText;

    [SerializeField]
    private Text continueText;

    [SerializeField]
    private Button rescueButton;

    [SerializeField]
    private Button autolandingButton;

    [SerializeField]
    private Text autolandingText;

    [SerializeField]
    private Text prizeText;

    /// <summary>
    /// Must be set before ClosePopup so the override starts autolanding after the base close.
    /// </summary>
    private bool autolanding;

    private int prize = 50;

    #endregion

    #region Original Functions

    public override void Start()
    {
        base.Start();
        jobFailedText.text = TextLoaderManager.GetText(TextIds.JobFailed.ToString()) + " !";
        rescueText.text = TextLoaderManager.GetText(TextIds.Rescue.ToString());
        continueText.text = TextLoaderManager.GetText(TextIds.Restart.ToString());
        autolandingText.text = TextLoaderManager.GetText(TextIds.Autolanding.ToString());
        prizeText.text = prize.ToString();

        // Only a crash at the destination allows rescue, and only with a rewarded video ready; any
        // other option disables both rescue and autolanding.
        if (GameStatus.currentLoadingOption == LoadGameOptions.CrashedOnDestination)
        {
            if (Advertisements.Instance.IsRewardVideoAvailable())
                rescueButton.interactable = true;
            else
                rescueButton.interactable = false;
        }
        else
        {
            rescueButton.interactable = false;
            autolandingButton.interactable = false;
        }

        if (GameStatus.currentLoadingOption == LoadGameOptions.CrashedAnywhere)
        {
            LevelManager.Instance.LandingTypeProperty = LandingType.None;
            LevelManager.Instance.DeactivateHelp();
            GameStatus.SaveMission();
        }
    }

    public override void OpenPopupSound()
    {
        SoundLoader.AddFxSound(SoundNames.LooseSound);
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "ContinueButton")
        {
            GameStatus.currentLoadingOption = LoadGameOptions.NewGame;
            LevelManager.Instance.LandingTypeProperty = LandingType.None;
            LevelManager.Instance.RepairPlane();
            AirportProperties airportProperties =
                Resources.Load<AirportProperties>("AirportsProperties");
            // First throws if no airport entry matches the current airport name.
            AirportSettings airport =
                airportProperties.airportList.First(cond => cond.airportName == GameStatus.GetCurrentAirport());
            // The object name is "StartPosition(Clone)_" plus prefab and airport name; finding it
            // means the airport is loaded and the level can be reset in place.
            if (GameObject.Find("StartPosition(Clone)_" + airport.airportPrefab + "_" +
                                airport.airportName) != null)
            {
                ResumeGame();
                Advertisements.Instance.ShowInterstitial();
            }
            else
                AssetsLoader.Load(SceneNames.Game.ToString(), GUIInterfaceNames.InGameInterface.ToString(),
                    InterfaceLoadingType.UseLoadingScreen);
        }

        if (button.name == "RescueRewardVideoButton")
        {
            GameManager.Instance.Analytics.NewDesignEvent("VideoWatched:Rescue");
            Advertisements.Instance.ShowRewardedVideo(VideoWatched);
        }

        if (button.name == "AutolandingRewardVideoButton")
        {
            // Costs 50 coins; with too few the shop opens and this popup stays.
            if (GameStatus.TotalCoins >= prize)
            {
                GameStatus.TotalCoins -= prize;
                GameStatus.SaveGameStatus();
                autolanding = true;
                ClosePopup();
            }
            else
                AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString());
        }
    }

    private void ResumeGame()
    {
        LevelManager.Instance.ResetLevel(true);
        DisablePopup();
        ClosePopup();
    }

    /// <summary>
    /// Rescue happens only on a completed video; otherwise the popup stays as is.
    /// </summary>
    private void VideoWatched(bool complete)
    {
        if (complete)
            ResumeGame();
    }

    private void VideoWatchedAutopilot(bool complete)
    {
        if (complete)
        {
            autolanding = true;
            ClosePopup();
        }
    }

    public override void ClosePopup(bool _enableInterface = true,
        UnityAction actionWhenPopupCLoses = null)
    {
        base.ClosePopup(_enableInterface, actionWhenPopupCLoses);
        if (autolanding)
        {
            // Runs after the base close: clears levelFail and sets Autoland before AutoLanding is
            // called.
            LevelManager.Instance.levelFail = false;
            LevelManager.Instance.LandingTypeProperty = LandingType.Autoland;
            LevelManager.Instance.AutoLanding();
        }
    }

    #endregion
}
