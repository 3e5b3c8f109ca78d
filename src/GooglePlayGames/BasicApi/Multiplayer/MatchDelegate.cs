namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Defines an interface which is invoked as the result of
    /// handling a match.
    /// </summary>
    public delegate void MatchDelegate(
        TurnBasedMatch match,
        bool shouldAutoLaunch);
}
