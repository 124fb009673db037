/// <summary>
/// Leaderboard IDs, each equal to the constant of the same name in GPGSIds; both need updating
/// together.
/// </summary>
public static class GoogleLeaderboardsNames
{
    public const string leaderboard_all_time_earnings = "LEADERBOARD_ALL_TIME_EARNINGS_ID";
    public const string leaderboard_overall_distance_flew = "LEADERBOARD_OVERALL_DISTANCE_FLEW_ID";
    public const string leaderboard_level_reached = "LEADERBOARD_LEVEL_REACHED_ID";
    public const string leaderboard_hours_played = "LEADERBOARD_HOURS_PLAYED_ID";
}
