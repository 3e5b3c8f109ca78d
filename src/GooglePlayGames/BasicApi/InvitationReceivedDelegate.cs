namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Signature for callback handlers to the invitation received
    /// event.
    /// </summary>
    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}
