/*
 * Internal platform hooks that build the native platform configuration, create a token client, and
 * fetch player stats through a callback.
 */
using System;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClient,
            Action<BasicApi.CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
    }
}
