// Stands in for Google Play Games plugin for Unity (GooglePlayGames): Google Play Games is not reachable
// here, so no sign-in succeeds.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void Authenticate(Action<bool, string> callback, bool silent)
        {
            callback(false, "Google Play Games is not available");
        }

        public void SignOut()
        {
        }

        // Only asked for when signed in, which never happens here.
        public void GetServerAuthCode(Action<string> callback)
        {
        }
    }
}
