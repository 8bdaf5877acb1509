// Stands in for Google Play Games plugin for Unity (GooglePlayGames.BasicApi): what the game asks of the sign-in.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestEmail()
            {
                return this;
            }

            public Builder RequestIdToken()
            {
                return this;
            }

            public Builder AddOauthScope(string scope)
            {
                return this;
            }

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
