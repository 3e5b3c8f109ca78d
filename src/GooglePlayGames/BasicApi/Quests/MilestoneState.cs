/*
 * Progress of a quest milestone, from not started through completed to claimed.
 */
namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The state of a milestone in a given quest.
    /// </summary>
    public enum MilestoneState
    {
        NotStarted = 1,
        NotCompleted = 2,
        CompletedNotClaimed = 3,
        Claimed = 4
    }
}
