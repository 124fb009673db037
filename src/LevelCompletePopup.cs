/*
 * Awards and records a finished job as soon as the popup starts. It computes soft-currency,
 * hard-currency and XP prizes and adds them to the GameStatus totals. It also bumps the job and
 * distance counters, saves mission and checkpoint, and clears the landing type and wind.
 * Achievements are then checked against the new counters and a victory voice is queued after a
 * delay. Buttons continue, grant the soft-currency prize once more for a rewarded video, or share,
 * and destruction requests an interstitial ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletePopup : GenericPopup
{
    #region Variables

    [SerializeField]
    private Text jobCompleteText;

    [SerializeField]
    private Text statisticsText;

    [SerializeField]
    private Text creditsText;

    [SerializeField]
    private Text creditsValueText;

    [SerializeField]
    private Text dollarsText;

    [SerializeField]
    private Text dollarsValueText;

    [SerializeField]
    private Text xpPointsText;

    [SerializeField]
    private Text xpPointsValueText;

    [SerializeField]
    private Text continueText;

    [SerializeField]
    private Button videoRewardButton;

    /// <summary>
    /// Guards VideoRewardWasSeen so the extra payout is granted at most once.
    /// </summary>
    private bool videoRewardWasSeen;

    private int missionSoftCurrencyPrize;

    private int missionHardCurrencyPrize;

    private int missionXPPrize;

    #endregion

    #region Original Functions

    public override void Start()
    {
        base.Start();
        jobCompleteText.text = TextLoaderManager.GetText(TextIds.JobComplete.ToString()) + " !";
        statisticsText.text = TextLoaderManager.GetText(TextIds.Statistics.ToString());
        creditsText.text = TextLoaderManager.GetText(TextIds.Credits.ToString());
        dollarsText.text = TextLoaderManager.GetText(TextIds.Coins.ToString());
        xpPointsText.text = "XP " + TextLoaderManager.GetText(TextIds.Points.ToString());
        continueText.text = TextLoaderManager.GetText(TextIds.Continue.ToString());
        missionSoftCurrencyPrize = GameStatus.GetCurrentMissionPrize();
        // Hard-currency prize is 20 to 39, since the integer Random.Range upper bound is
        // exclusive.
        missionHardCurrencyPrize = Random.Range(20, 40);
        // GetLandingBonus reads LandingTypeProperty, so this must run before it is reset to None
        // further down.
        missionXPPrize = XPManager.Instance.MissionXP + XPManager.Instance.BonusXP +
                         XPManager.Instance.GetLandingBonus(
                             LevelManager.Instance.LandingTypeProperty);
        // Hours before 7 or after 21 count as night and add the night-landing bonus.
        if (LevelManager.Instance.gameTimeManager.GetHourOfDay() < 7 ||
            LevelManager.Instance.gameTimeManager.GetHourOfDay() > 21)
            missionXPPrize += XPManager.Instance.BonusXPNightLanding;
        GameStatus.TotalDollars += missionSoftCurrencyPrize;
        GameStatus.AllTimeDollars += missionSoftCurrencyPrize;
        GameStatus.TotalCoins += missionHardCurrencyPrize;
        GameStatus.AllTimeCoins += missionHardCurrencyPrize;
        GameStatus.TotalXP += missionXPPrize;
        GameStatus.JobsDone++;
        GameStatus.FlewDistance += GameStatus.GetCurrentMissionDistance();
        // The credits value shows the hard-currency (TotalCoins) prize and the dollars value the
        // soft-currency (TotalDollars) prize.
        creditsValueText.text = missionHardCurrencyPrize.ToString("N0");
        dollarsValueText.text = missionSoftCurrencyPrize.ToString("N0");
        xpPointsValueText.text = missionXPPrize.ToString("N0");
        LevelManager.Instance.LandingTypeProperty = LandingType.None;
        LevelManager.Instance.DeactivateHelp();
        GameStatus.SaveMission();
        LevelManager.Instance.HaveSpeedFactor = GameStatus.CheckpointInformation.haveSpeedFactor;
        LevelManager.Instance.ChangeToManualTimeScale();
        LevelManager.Instance.SaveCheckpoint();
        LevelManager.Instance.planeEngine.SetWindSpeed(0, 0);
        if (!Advertisements.Instance.IsRewardVideoAvailable())
            videoRewardButton.interactable = false;
        CheckForAchievements();
        StartCoroutine(YouWinVoice());
    }

    private void CheckForAchievements()
    {
        // Job milestones use equality, so each fires only on the completion reaching that exact
        // count. The distance and XP-level checks are thresholds and submit again after every
        // later job.
        if (GameStatus.JobsDone == 3)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_trainee);
        if (GameStatus.JobsDone == 10)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_second_officer);
        if (GameStatus.JobsDone == 20)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_senior_first_officer);
        if (GameStatus.JobsDone == 50)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_dedicated);
        if (GameStatus.JobsDone == 100)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_flying_is_my_calling);
        // Dividing by 1000 and comparing with one million means a stored FlewDistance of at least
        // one billion.
        if (GameStatus.FlewDistance / 1000f >= 1000000f)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_senior_captain);
        if (GameStatus.GetUserXPLevel >= 5)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_first_officer);
        if (GameStatus.GetUserXPLevel >= 10)
            GameManager.Instance.AchievementsManager.SumbitAchievement(AchievementName.achievement_captain);
    }

    private IEnumerator YouWinVoice()
    {
        float elapsedTime = 0;
        // Accumulates scaled frame time, so the two-second wait stretches when the time scale is
        // below 1.
        while (elapsedTime < 2)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Random.Range(1, 3) yields 1 or 2, naming MissionCompleteVoice1 or MissionCompleteVoice2;
        // Enum.Parse throws if that name is not a SoundNames member.
        string resultVoice = "MissionCompleteVoice" + Random.Range(1, 3);
        SoundNames sound = (SoundNames) System.Enum.Parse(typeof(SoundNames), resultVoice);
        SoundLoader.AddFxSound(sound);
    }

    public override void OpenPopupSound()
    {
        SoundLoader.AddFxSound(SoundNames.WinSound);
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);
        if (button.name == "ContinueButton")
        {
            ClosePopup();
            LevelManager.Instance.levelComplete = false;
        }

        if (button.name == "RewardVideoButton")
        {
            // Disabling the button first stops a second video request while one is running.
            videoRewardButton.interactable = false;
            GameManager.Instance.Analytics.NewDesignEvent("VideoWatched:LevelComplete");
            Advertisements.Instance.ShowRewardedVideo(VideoRewardWasSeen);
        }

        if (button.name == "FacebookButton")
            FbFunctions.Instance.ShareOnFacebook(FacebookShareSuccess);
        if (button.name == "GooglePlusButton")
            Application.OpenURL(
                "https://plus.google.com/share?url=https%3A//play.google.com/store/apps/details?id=com.selvonex.flightsim2018");
    }

    private void FacebookShareSuccess()
    {
    }

    private void VideoRewardWasSeen(bool complete)
    {
        if (complete && !videoRewardWasSeen)
        {
            videoRewardWasSeen = true;
            // Adds the original prize again to both totals, then doubles the shown amount, so 150
            // reads 300 while the totals gain another 150.
            GameStatus.TotalDollars += missionSoftCurrencyPrize;
            GameStatus.AllTimeDollars += missionSoftCurrencyPrize;
            missionSoftCurrencyPrize *= 2;
            dollarsValueText.text = missionSoftCurrencyPrize.ToString();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Every destruction of this popup, however it was closed, requests an interstitial ad.
        Advertisements.Instance.ShowInterstitial();
    }

    #endregion
}
