/*
 * Wraps Google Play Games achievements and events behind the Unity Social API. Initialize
 * activates the platform and starts sign-in. The login flag is set only when authentication
 * succeeds and gates every submission, so calls made before then are dropped. achievementsList
 * maps each AchievementName to the id string passed to Social or Play Games.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Achievement
{
    public AchievementName name;
    public string idGoogle;
    public bool achivementComplete;

    public Achievement(AchievementName _name, string _idGoogle, bool _achivementComplete = false)
    {
        name = _name;
        idGoogle = _idGoogle;
        achivementComplete = _achivementComplete;
    }
}

public class AchievementsManager : MonoBehaviour
{
    /// <summary>
    /// Never reset to false in this class; once true, it stays true for this instance.
    /// </summary>
    internal bool login;

    public List<Achievement> achievementsList = new List<Achievement>()
    {
new Achievement(AchievementName.achievement_trying_new_things,"ACHIEVEMENT_ID_TRYING_NEW_THINGS", false),
new Achievement(AchievementName.achievement_trainee,"ACHIEVEMENT_ID_TRAINEE", false),
new Achievement(AchievementName.achievement_second_officer,"ACHIEVEMENT_ID_SECOND_OFFICER", false),
new Achievement(AchievementName.achievement_senior_first_officer,"ACHIEVEMENT_ID_SENIOR_FIRST_OFFICER", false),
new Achievement(AchievementName.achievement_dedicated,"ACHIEVEMENT_ID_DEDICATED", false),
new Achievement(AchievementName.achievement_flying_is_my_calling,"ACHIEVEMENT_ID_FLYING_IS_MY_CALLING", false),
new Achievement(AchievementName.achievement_i_like_planes,"ACHIEVEMENT_ID_I_LIKE_PLANES", false),
new Achievement(AchievementName.achievement_first_officer,"ACHIEVEMENT_ID_FIRST_OFFICER", false),
new Achievement(AchievementName.achievement_be_there_in_a_flash,"ACHIEVEMENT_ID_BE_THERE_IN_A_FLASH", false),
new Achievement(AchievementName.achievement_captain,"ACHIEVEMENT_ID_CAPTAIN", false),
new Achievement(AchievementName.achievement_putting_in_the_hours,"ACHIEVEMENT_ID_PUTTING_IN_THE_HOURS", false),
new Achievement(AchievementName.achievement_senior_captain,"ACHIEVEMENT_ID_SENIOR_CAPTAIN", false)
    };


    public void Initialize()
    {
        // Activate makes Play Games the active Social platform, so the Social calls below go to
        // it.
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();

        LogiInServices();
    }

    public void SumbitAchievement(AchievementName name)
    {
        if (login)
        {
            for (int i = 0; i < achievementsList.Count; i++)
            {
                if (achievementsList[i].name == name)
                {
                    if (achievementsList[i].achivementComplete != true)
                    {
                        // The achievement is marked complete before it is reported, and the flag
                        // lives only in this list, which starts all false for each new instance. A
                        // later call for the same name in this instance is therefore ignored, even
                        // if the report failed.
                        achievementsList[i].achivementComplete = true;

                        try
                        {
                            // Progress 100 reports the achievement as fully unlocked; the result
                            // callback is ignored.
                            Social.ReportProgress(achievementsList[i].idGoogle, 100, (bool success) => { });
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }

    public void SubmitEvent(AchievementName name, uint value)
    {
        if (login)
        {
            for (int i = 0; i < achievementsList.Count; i++)
            {
                if (achievementsList[i].name == name)
                {
                    // The same idGoogle string serves as the event id, and value is the increment
                    // amount.
                    GooglePlayGames.PlayGamesPlatform.Instance.Events.IncrementEvent(achievementsList[i].idGoogle, value);
                }
            }
        }
    }

    public void ShowAchievements()
    {
        if (login)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // When signed out, this only starts authentication; the achievements UI is not shown
            // until a later call.
            LogiInServices();
        }
    }

    public void LogiInServices()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                login = true;
            }
        });
    }
}
