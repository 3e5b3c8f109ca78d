/*
 * Lifecycle states of a quest, from upcoming through open and accepted to one of three end states.
 */
namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The state of a given quest
    /// </summary>
    public enum QuestState
    {
        Upcoming = 1,
        Open = 2,
        Accepted = 3,
        Completed = 4, // terminal state
        Expired = 5, // terminal state
        Failed = 6, // terminal state
    }
}
