/*
 * Asynchronous access to the signed-in player's events, where each fetch hands a ResponseStatus
 * and its results to a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The Events API.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetch all the events for the currently authenticated user.
        /// </summary>
        /// <param name="source">The data source from which the events
        /// should be loaded</param>
        /// <param name="callback">The callback for the async operation</param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches one event by its id and passes it, with the status, to the callback.
        /// </summary>
        void FetchEvent(DataSource source, string eventId,
                        Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Adds steps to an event's count; uint keeps the increment from going negative.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
