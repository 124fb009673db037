/// <summary>
/// Names the twelve achievements; each member's text matches a constant name in
/// GoogleAchievementNames and GPGSIds.
/// </summary>
public enum AchievementName
{
    achievement_trying_new_things,
    achievement_trainee,
    achievement_second_officer,
    achievement_senior_first_officer,
    achievement_dedicated,
    achievement_flying_is_my_calling,
    achievement_i_like_planes,
    achievement_first_officer,
    achievement_be_there_in_a_flash,
    achievement_captain,
    achievement_putting_in_the_hours,
    achievement_senior_captain
}
