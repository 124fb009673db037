/*
 * Submits scores and opens the leaderboard UI. It reuses the login flag of
 * GameManager.Instance.AchievementsManager, so it signs in through the same flow.
 */
using GooglePlayGames;
using UnityEngine;

public class LeaderboardManager : MonoBehaviour {

    AchievementsManager achievementsManager;

    void Start()
    {
        achievementsManager = GameManager.Instance.AchievementsManager;
    }

    public void SubmitScore(long score, string leaderboardId)
    {
        // Fetched again here in case this runs before Start has assigned it.
        if(achievementsManager == null)
        {
            achievementsManager = GameManager.Instance.AchievementsManager;
        }

        // Scores are dropped when not signed in.
        if (achievementsManager.login)
            Social.ReportScore(score, leaderboardId, (bool success) => { });
    }


    public void ShowLeaderboard()
    {
        if (achievementsManager == null)
        {
            achievementsManager = GameManager.Instance.AchievementsManager;
        }

        if (achievementsManager.login)
            Social.ShowLeaderboardUI();
        else
            achievementsManager.LogiInServices();
    }
}
