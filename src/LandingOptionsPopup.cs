/*
 * Builds the pre-landing choice screen from localized text, prize amounts and the checkpoint's
 * wind data, which it also pushes into the plane engine. Button clicks record a LandingType on
 * LevelManager, either autoland (paid by rewarded video or coins), guided or unassisted. When the
 * popup is destroyed, any non-autoland choice continues into the follow-circles tutorial or the
 * landing sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LandingOptionsPopup : GenericPopup
{
    #region Structs

    /// <summary>
    /// Text slots for one landing choice card; Start never sets prizeText on the video autoland
    /// card.
    /// </summary>
    [System.Serializable]
    public struct LandingOption
    {
        public Text titleText;
        public Text landText;
        public Text prizeText;
    }

    #endregion

    #region Variables

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private LandingOption autopilotOptionVideo;

    [SerializeField]
    private LandingOption autopilotOptionCoin;

    [SerializeField]
    private LandingOption guidedOption;

    [SerializeField]
    private LandingOption noHelpOption;

    [SerializeField]
    private Transform hand;

    [SerializeField]
    private MyButton autopilot;

    [SerializeField]
    private MyButton pilot;

    [SerializeField]
    private MyButton autopilot2;

    [SerializeField]
    private Text atmosphericPressureText;

    [SerializeField]
    private Text hourText;

    [SerializeField]
    private Text windSpeedText;

    [SerializeField]
    private Image windLeftIndicatorImage;

    [SerializeField]
    private Image windRightIndicatorImage;

    /// <summary>
    /// Pairs a precipitation level with the sprite GetWindIndicator returns; the list needs Light,
    /// Medium and Heavy entries or First throws.
    /// </summary>
    [System.Serializable]
    public struct WindIndicator
    {
        public PrecipitationLevel windIntensity;
        public Sprite sprite;
    }

    [SerializeField]
    private List<WindIndicator> windIndicator;

    private int prize = 20;

    #endregion

    #region Original Functions

    public override void Start()
    {
        base.Start();
        hand.gameObject.SetActive(false);
        titleText.text = TextLoaderManager.GetText(TextIds.LandingOptions.ToString());
        autopilotOptionVideo.titleText.text = TextLoaderManager.GetText(TextIds.Autolanding.ToString());
        autopilotOptionVideo.landText.text = TextLoaderManager.GetText(TextIds.Land.ToString());
        autopilotOptionCoin.titleText.text = TextLoaderManager.GetText(TextIds.Autolanding.ToString());
        autopilotOptionCoin.landText.text = TextLoaderManager.GetText(TextIds.Land.ToString());
        autopilotOptionCoin.prizeText.text = "x" + prize;
        guidedOption.titleText.text = TextLoaderManager.GetText(TextIds.Path.ToString());
        guidedOption.landText.text = TextLoaderManager.GetText(TextIds.Land.ToString());
        guidedOption.prizeText.text = "+" + XPManager.landingWithHelpXP + " XP";
        noHelpOption.titleText.text = TextLoaderManager.GetText(TextIds.Pilot.ToString());
        noHelpOption.landText.text = TextLoaderManager.GetText(TextIds.Land.ToString());
        noHelpOption.prizeText.text = "+" + XPManager.landingWithoutHelpXP + " XP";
        // Integer Random.Range excludes its upper bound, so the raw pressure is 740 to 769 before
        // conversion for display.
        int atmosphericPressure = Random.Range(740, 770);
        atmosphericPressureText.text = GeneralFunctions.GetAtmosphericPressure(atmosphericPressure) + " "
                                       + GeneralFunctions.GetAtmosphericPressureUnit();
        hourText.text = LevelManager.Instance.gameTimeManager.GetTimeOfTheDay();
        windSpeedText.text = GeneralFunctions.GetSpeed(Mathf.Abs(GameStatus.CheckpointInformation.windSpeed)) + " " +
                             GeneralFunctions.GetSpeedUnit();
        // A positive wind angle shows the left indicator; zero or negative shows the right one.
        // The active image is rotated about Z by the angle in degrees, and its readout uses only
        // the speed's magnitude.
        if (GameStatus.CheckpointInformation.windAngle > 0)
        {
            windRightIndicatorImage.gameObject.SetActive(false);
            windLeftIndicatorImage.gameObject.SetActive(true);
            windLeftIndicatorImage.sprite =
                GetWindIndicator(Mathf.Abs(GameStatus.CheckpointInformation.windSpeed));
            windLeftIndicatorImage.transform.localEulerAngles =
                Vector3.forward * GameStatus.CheckpointInformation.windAngle;
        }
        else
        {
            windRightIndicatorImage.gameObject.SetActive(true);
            windLeftIndicatorImage.gameObject.SetActive(false);
            windRightIndicatorImage.sprite =
                GetWindIndicator(Mathf.Abs(GameStatus.CheckpointInformation.windSpeed));
            windRightIndicatorImage.transform.localEulerAngles =
                Vector3.forward * GameStatus.CheckpointInformation.windAngle;
        }

        // The same signed speed and angle go to the plane, then autolanding is prepared and manual
        // time scale set before any choice is made.
        LevelManager.Instance.planeEngine.SetWindSpeed(GameStatus.CheckpointInformation.windSpeed,
            GameStatus.CheckpointInformation.windAngle);
        LevelManager.Instance.SetAutolandingManager();
        LevelManager.Instance.ChangeToManualTimeScale();
    }

    /// <summary>
    /// Buckets the absolute speed: up to 25 is Light, 26 to 75 Medium, above 75 Heavy; a checkpoint
    /// speed of -40 arrives as 40 and picks Medium.
    /// </summary>
    private Sprite GetWindIndicator(int windSpeed)
    {
        if (windSpeed <= 25)
            return windIndicator.First(cond => cond.windIntensity == PrecipitationLevel.Light).sprite;
        if (windSpeed > 25 && windSpeed <= 75)
            return windIndicator.First(cond => cond.windIntensity == PrecipitationLevel.Medium).sprite;
        return windIndicator.First(cond => cond.windIntensity == PrecipitationLevel.Heavy).sprite;
    }

    public override void EnablePopup()
    {
        base.EnablePopup();

        // On the guided-landing tutorial's first showing, the hand animates and the three MyButton
        // options are locked. It is marked seen at once; VideoComplete re-enables the popup
        // through this method, so the check runs again there.
        if (GameStatus.CanShow(ShowOneTime.TutorialGuidedLand))
        {
            hand.gameObject.SetActive(true);
            hand.GetComponent<Animator>().SetTrigger("Button");
            autopilot.interactable = false;
            pilot.interactable = false;
            autopilot2.interactable = false;
            GameStatus.MarkAsSeen(ShowOneTime.TutorialGuidedLand);
        }
    }

    public override void OpenPopupSound()
    {
        SoundLoader.AddFxSound(SoundNames.LandingPopup);
    }

    /// <summary>
    /// Buttons are matched by GameObject name, so renaming one in the scene disconnects its action.
    /// </summary>
    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "AutopilotButtonVideo")
        {
            // Hidden rather than closed while the video plays, so VideoComplete can autoland or
            // show it again.
            DisablePopup();
            GameManager.Instance.Analytics.NewDesignEvent("VideoWatched:Autoland");
            Advertisements.Instance.ShowRewardedVideo(VideoComplete);
        }

        if (button.name == "AutopilotButtonCoins")
        {
            // With fewer than 20 coins nothing is spent and the shop popup opens; otherwise the
            // type is set, AutoLanding runs, coins are deducted and saved, and the popup closes.
            if (GameStatus.TotalCoins >= prize)
            {
                LevelManager.Instance.LandingTypeProperty = LandingType.Autoland;
                LevelManager.Instance.AutoLanding();
                GameStatus.TotalCoins -= prize;
                GameStatus.SaveGameStatus();
                ClosePopup();
            }
            else
                AssetsLoader.Load(PopupNames.DollarsShopPopup.ToString());
        }

        if (button.name == "GuidedButton")
        {
            LevelManager.Instance.LandingTypeProperty = LandingType.Guided;
            LevelManager.Instance.ActivateHelp();
            ClosePopup();
        }

        if (button.name == "NoHelpButton")
        {
            LevelManager.Instance.LandingTypeProperty = LandingType.NoHelp;
            ClosePopup();
        }

        // The hand goes after any click, matched or not; Unity's bool check skips it once
        // destroyed.
        if (hand)
            Destroy(hand.gameObject);
    }

    /// <summary>
    /// A finished video autolands; an unfinished one restores the popup so another option can be
    /// picked.
    /// </summary>
    private void VideoComplete(bool complete)
    {
        if (complete)
            StartCoroutine(Autoland());
        else
            EnablePopup();
    }

    private IEnumerator Autoland()
    {
        yield return null;
        LevelManager.Instance.LandingTypeProperty = LandingType.Autoland;
        LevelManager.Instance.AutoLanding();
        ClosePopup();
    }

    public override void DestroyPopup()
    {
        base.DestroyPopup();
        // Non-autoland choices start the seatbelt and landing sounds, or load the pending
        // follow-circles tutorial under the same parent instead.
        if (LevelManager.Instance.LandingTypeProperty != LandingType.Autoland)
        {
            if (!GameStatus.CanShow(ShowOneTime.TutorialFollowCircles))
            {
                LevelManager.Instance.PutYourSeatBelt();
                LevelManager.Instance.StartLandingSounds();
            }
            else
            {
                AssetsLoader.Load(PopupNames.TutorialFollowCircles.ToString(), parent);
            }

            // Winds above 25 add a wind sound whose second argument is speed over 100, so 50 gives
            // 0.5.
            if (Mathf.Abs(GameStatus.CheckpointInformation.windSpeed) > 25)
                SoundsEffects.Instance.PlaySound(SoundEffectType.LandingWind,
                    Mathf.Abs(GameStatus.CheckpointInformation.windSpeed) / 100f);
        }
    }

    #endregion
}
