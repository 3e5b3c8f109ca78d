using System;

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// An interface which defines the call-back methods
    /// which are invoked as endpoints are found and lost.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// An event handler which is invoked when an an endpoint is discovered.
        /// </summary>
        /// <param name="discoveredEndpoint">The discovered endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// An event handler which is invoked when an endpoint is lost (no longer available).
        /// </summary>
        /// <param name="lostEndpointId">The endpoint identifier for the lost endpoint.</param>
        void OnEndpointLost(String lostEndpointId);

    }
}
