/*
 * Chooses between a leaderboard's public scores and social scores.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Which collection of scores a leaderboard request covers.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }
}
