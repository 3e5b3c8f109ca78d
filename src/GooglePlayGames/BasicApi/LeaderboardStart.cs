/*
 * Chooses whether scores begin at the top or around the player.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where a leaderboard request starts its list of scores.
    /// </summary>
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }
}
