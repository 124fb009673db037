/// <summary>
/// Achievement IDs keyed by the same names as the AchievementName enum and listed in the same
/// order, so each enum member's name matches a constant here. Each value equals the constant of the
/// same name in GPGSIds, and both lists need the same change whenever an ID changes.
/// </summary>
public static class GoogleAchievementNames
{
    public const string achievement_trying_new_things = "ACHIEVEMENT_TRYING_NEW_THINGS_ID";
    public const string achievement_trainee = "ACHIEVEMENT_TRAINEE_ID";
    public const string achievement_second_officer = "ACHIEVEMENT_SECOND_OFFICER_ID";
    public const string achievement_senior_first_officer = "ACHIEVEMENT_SENIOR_FIRST_OFFICER_ID";
    public const string achievement_dedicated = "ACHIEVEMENT_DEDICATED_ID";
    public const string achievement_flying_is_my_calling = "ACHIEVEMENT_FLYING_IS_MY_CALLING_ID";
    public const string achievement_i_like_planes = "ACHIEVEMENT_I_LIKE_PLANES_ID";
    public const string achievement_first_officer = "ACHIEVEMENT_FIRST_OFFICER_ID";
    public const string achievement_be_there_in_a_flash = "ACHIEVEMENT_BE_THERE_IN_A_FLASH_ID";
    public const string achievement_captain = "ACHIEVEMENT_CAPTAIN_ID";
    public const string achievement_putting_in_the_hours = "ACHIEVEMENT_PUTTING_IN_THE_HOURS_ID";
    public const string achievement_senior_captain = "ACHIEVEMENT_SENIOR_CAPTAIN_ID";
}
