/*
 * Outcome of an initialization: success, a required version update, or an internal error.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Represents the outcome of an initialization operation.
    /// </summary>
    public enum InitializationStatus
    {
        Success = 0,
        VersionUpdateRequired = 1,
        InternalError = 2,
    }
}
