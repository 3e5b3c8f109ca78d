/*
 * Period a leaderboard query covers: a day, a week or all time.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The time span a leaderboard request covers.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }
}
