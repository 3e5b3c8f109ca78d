/*
 * Chooses whether a request may be served from the cache or must go to the network.
 */
using System.Linq;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines where data is to be loaded from: either cache or network
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }
}
