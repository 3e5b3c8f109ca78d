#if UNITY_ANDROID
/// <summary>
/// Constants.
/// </summary>
public static class GPConstants
{
    ///////////////////////////
    ///// Leaderboard IDS /////
    ///////////////////////////

    /// <summary>
    /// The identifier for the Leaderboard High Scores.
    /// </summary>
    public const string leaderboard_high_scores = "YOUR_LEADERBOARD_ID";
}
#endif
