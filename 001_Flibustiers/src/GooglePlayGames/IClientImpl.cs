/*
 * Internal native bridge: builds a PInvoke platform configuration, creates a token client, fetches
 * player stats through a callback, and sets popup gravity.
 */
using System;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(BasicApi.PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);
        void GetPlayerStats(IntPtr apiClientPtr, Action<BasicApi.CommonStatusCodes,BasicApi.PlayerStats> callback);
        void SetGravityForPopups(IntPtr apiClient,BasicApi.Gravity gravity);
    }
}
