/*
 * Fills a statistics screen from GameStatus totals and sends its buttons to the leaderboard and
 * achievement managers. Every label, including the level progress bar, is set once from Start, so
 * values that change while the popup is open are not redrawn. Submitting scores sends four totals,
 * each under its own leaderboard id string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StatisticsPopup : GenericPopup
{
    [SerializeField]
    private Text progressText;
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
    private Text flewDistanceText;
    [SerializeField]
    private Text flewDistanceValueText;
    [SerializeField]
    private Text playTimeText;
    [SerializeField]
    private Text playTimeValueText;
    [SerializeField]
    private Text jobsDoneText;
    [SerializeField]
    private Text jobsDoneValueText;
    [SerializeField]
    private Text viewScoreText;
    [SerializeField]
    private Text submitScoreText;
    [SerializeField]
    private Text achievementsText;
    [SerializeField]
    private Text levelLeftText;
    [SerializeField]
    private Text levelRightText;
    [SerializeField]
    private Text xpToNextLevelText;
    [SerializeField]
    private Transform levelProgressBar;

    public override void Start()
    {
        base.Start();
        SetupTexts();
    }

    private void SetupTexts()
    {
        this.progressText.text = TextLoaderManager.GetText(TextIds.Statistics.ToString());
        this.creditsText.text = TextLoaderManager.GetText(TextIds.Credits.ToString());
        this.dollarsText.text = TextLoaderManager.GetText(TextIds.Coins.ToString());
        this.xpPointsText.text = "XP " + TextLoaderManager.GetText(TextIds.Points.ToString());
        this.flewDistanceText.text = TextLoaderManager.GetText(TextIds.FlewDistance.ToString());
        this.playTimeText.text = TextLoaderManager.GetText(TextIds.PlayTime.ToString());
        this.jobsDoneText.text = TextLoaderManager.GetText(TextIds.JobsDone.ToString());
        this.viewScoreText.text = TextLoaderManager.GetText(TextIds.ViewScore.ToString());
        this.submitScoreText.text = TextLoaderManager.GetText(TextIds.SubmitScore.ToString());
        this.achievementsText.text = TextLoaderManager.GetText(TextIds.Achievements.ToString());

        // The stored level is zero-based: a GetUserXPLevel of 2 shows Level 3 on the left and
        // Level 4 on the right.
        this.levelLeftText.text = TextLoaderManager.GetText(TextIds.Level.ToString()) + " " + (GameStatus.GetUserXPLevel + 1);
        this.levelRightText.text = TextLoaderManager.GetText(TextIds.Level.ToString()) + " " + (GameStatus.GetUserXPLevel + 2);

        // Each level costs the same xpToLevelUp. With xpToLevelUp 1000, level 2 and TotalXP 2300:
        // the target is 3000, needed is 700 and taken is 300. The label then reads 300 / 1,000 and
        // the bar is scaled to 0.3 in x.
        int xpTargetFullLevel = (GameStatus.GetUserXPLevel + 1) * GameStatus.xpToLevelUp;
        int xpNeeded = xpTargetFullLevel - GameStatus.TotalXP;
        int xpTaken = GameStatus.xpToLevelUp - xpNeeded;

        this.xpToNextLevelText.text = xpTaken.ToString("N0") + " / " + GameStatus.xpToLevelUp.ToString("N0");
        // Only x is scaled; y and z are kept from the bar's current scale.
        this.levelProgressBar.localScale = new Vector3((float)xpTaken / (float)GameStatus.xpToLevelUp, this.levelProgressBar.localScale.y, this.levelProgressBar.localScale.z);


        this.creditsValueText.text = GameStatus.AllTimeCoins.ToString("N0");
        this.dollarsValueText.text = GameStatus.AllTimeDollars.ToString("N0");
        // GeneralFunctions converts the distance to the unit whose suffix it appends, and "N0"
        // rounds it for display.
        this.flewDistanceValueText.text = GeneralFunctions.GetDistance(GameStatus.FlewDistance).ToString("N0") + GeneralFunctions.GetDistanceUnit();
        this.xpPointsValueText.text = GameStatus.TotalXP.ToString();

        TimeSpan time = GameStatus.RealGameTime;

        // Days, hours, minutes and seconds, each padded to two digits: 1 day, 2 hours, 3 minutes
        // and 4 seconds reads 01:02:03:04.
        this.playTimeValueText.text = String.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", time.Days, time.Hours, time.Minutes, time.Seconds);
        this.jobsDoneValueText.text = GameStatus.JobsDone.ToString("N0");
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        // Base handling runs first, then the clicked object's name picks the action.
        base.PerformClickActionsPopup(button, id);
        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
        if (button.name == "ViewScoreButton")
        {
            ShowLeaderboards();
        }
        if (button.name == "SubmitScoreButton")
        {
            SubmitScores();
        }
        if (button.name == "AchievementsButton")
        {
            ShowAchievements();
        }
        
    }

    private void SubmitScores()
    {
        GameManager.Instance.LeaderboardManager.SubmitScore(GameStatus.AllTimeDollars, "LEADERBOARD_ID_DOLLARS");
        // Casting to long drops the fraction, so 1234.9 is submitted as 1234.
        GameManager.Instance.LeaderboardManager.SubmitScore((long)GameStatus.FlewDistance, "LEADERBOARD_ID_FLEW_DISTANCE");
        GameManager.Instance.LeaderboardManager.SubmitScore(GameStatus.TotalXP, "LEADERBOARD_ID_XP_TOTAL");
        // Play time is submitted as whole milliseconds, with the fraction dropped by the cast.
        GameManager.Instance.LeaderboardManager.SubmitScore((long)GameStatus.RealGameTime.TotalMilliseconds, "LEADERBOARD_ID_PLAYTIME");
    }

    private void ShowLeaderboards()
    {
        GameManager.Instance.LeaderboardManager.ShowLeaderboard();
    }

    private void ShowAchievements()
    {
        GameManager.Instance.AchievementsManager.ShowAchievements();
    }

 
}
