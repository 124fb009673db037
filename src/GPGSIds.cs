/*
 * String IDs for the game's Google Play Games achievements and leaderboards, one constant per
 * entry, held in a static class so callers can use them without creating an object.
 */
using UnityEngine;

public static class GPGSIds
{
    /// <summary>
    /// The achievement constants hold the same values as those in GoogleAchievementNames, so
    /// changing one here without the other leaves two different IDs for one achievement.
    /// </summary>
    public const string achievement_dedicated = "ACHIEVEMENT_DEDICATED_ID";
    public const string achievement_captain = "ACHIEVEMENT_CAPTAIN_ID";
    public const string achievement_first_officer = "ACHIEVEMENT_FIRST_OFFICER_ID";
    public const string achievement_i_like_planes = "ACHIEVEMENT_I_LIKE_PLANES_ID";
    public const string achievement_trying_new_things = "ACHIEVEMENT_TRYING_NEW_THINGS_ID";
    /// <summary>
    /// The leaderboard constants match GoogleLeaderboardsNames value for value.
    /// </summary>
    public const string leaderboard_overall_distance_flew = "LEADERBOARD_OVERALL_DISTANCE_FLEW_ID";
    public const string achievement_senior_first_officer = "ACHIEVEMENT_SENIOR_FIRST_OFFICER_ID";
    public const string achievement_flying_is_my_calling = "ACHIEVEMENT_FLYING_IS_MY_CALLING_ID";
    public const string achievement_senior_captain = "ACHIEVEMENT_SENIOR_CAPTAIN_ID";
    public const string leaderboard_hours_played = "LEADERBOARD_HOURS_PLAYED_ID";
    public const string leaderboard_all_time_earnings = "LEADERBOARD_ALL_TIME_EARNINGS_ID";
    public const string achievement_trainee = "ACHIEVEMENT_TRAINEE_ID";
    public const string achievement_be_there_in_a_flash = "ACHIEVEMENT_BE_THERE_IN_A_FLASH_ID";
    public const string achievement_second_officer = "ACHIEVEMENT_SECOND_OFFICER_ID";
    public const string achievement_putting_in_the_hours = "ACHIEVEMENT_PUTTING_IN_THE_HOURS_ID";
    public const string leaderboard_level_reached = "LEADERBOARD_LEVEL_REACHED_ID";
}
