/*
 * Gathers client-wide settings as static members: server and log endpoints, parameter key names
 * for login data, asset paths, support and community addresses and store identifiers. BuildVersion
 * is looked up in Resources text assets each time it is read and falls back to the application
 * version. The other members return fixed values.
 */
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Core.GameLogic
{
    public static class SettingsHelper
    {
        public const string HOST_WEBGL_PREFIX = "wg";
        public const string HOST_local = "localhost";
        public const string HOST_staging = "staging.game.example";
        public const string HOST_dev1 = "dev1.game.example";
        public const string HOST_dev2 = "dev2.game.example";
        public const string HOST_dev3 = "dev3.game.example";
        public const string HOST_production = "login.game.example";
        private const string _serverHostname = HOST_local;
        public const int Port = 443;

        public const string LogServerHostname = "dev-log.game.example";
        public const int LogServerPort = 12201;
        public const string LogFacility = "Pirates.Client";

        public static string AppsFlyerDevKey => "YOUR_APPSFLYER_DEV_KEY";

        /// <summary>
        /// Nothing is cached: each read goes through ReadBuildVersion and loads the text assets
        /// again, so callers that read it often pay a Resources.Load every time.
        /// </summary>
        public static string BuildVersion
        {
            get
            {
                return ReadBuildVersion();
            }
        }

        /// <summary>
        /// A build_version text asset, trimmed of surrounding whitespace, takes precedence.
        /// GetBuildNumberFromFile is consulted only when Resources.Load returns null for that
        /// asset.
        /// </summary>
        private static string ReadBuildVersion()
        {
            TextAsset txt = Resources.Load<TextAsset>("build_version");
            if (txt != null)
            {
                return txt.text.Trim();
            }
            return GetBuildNumberFromFile();
        }

        /// <summary>
        /// Joins Application.version and the trimmed lastversion text with a dot: version 1.4 and
        /// asset text "87\n" give "1.4.87". When the asset is missing, the bare Application.version
        /// is returned.
        /// </summary>
        private static string GetBuildNumberFromFile()
        {
            TextAsset txt = Resources.Load<TextAsset>("lastversion");
            if (txt == null)
            {
                return Application.version;
            }
            string txtStr = txt.text.Trim();
            return $"{Application.version}.{txtStr}";
        }

        /// <summary>
        /// Returns HOST_production on every call; _serverHostname is not consulted.
        /// </summary>
        public static string ServerHostname
        {
            get
            {
                var host = HOST_staging;

                host = HOST_production;
                return host;
            }
        }

        /// <summary>
        /// These are static fields, not constants, so any code can reassign them at run time and
        /// every later reader sees the change.
        /// </summary>
        public static string LoginTokenParamKey = "LoginToken";
        public static string LoginTokenDataParamKey = "LoginTokenData";
        public static string UserIdParamKey = "UserId";
        public static string ServerHostnameParamKey = "ServerHostname";
        public static string RedirectServerHostParamKey = "RedirectServerHost";

        public static string ResourceFolder = "Assets/Resources";
        public static string PictogramsMapPath = "Assets/Content/GUI/Previews/Pictograms/PictogramsMapObj.asset";

        public static string AnimationMapPath =
            "Assets/Content/GUI/Animations/AnimationMapObj.asset";

        public static string HeroSkinsFolder = "Hero/HeroSkins";

        public static string SupportMail = "support@game.example";

        public static string FacebookCommunityLink = "https://www.facebook.com/example";

        public static string VKCommunityLink = "https://www.google.com";

        public static string OKCommunityLink = "https://www.google.com";

        public static string MRGCommunityLink = "https://www.google.com";

        public static string PrivacyPolicyLink = "https://www.game.example/privacypolicy/";

        public static string TermsOfUseLink = "https://www.game.example/terms/";

        public static string AppsFlyerIOsAppId = "YOUR_IOS_APP_ID";
        public static string BundleId = "com.example.game";
        public static string IosItunesUrl = "itms-apps://itunes.apple.com/app/idYOUR_IOS_APP_ID";

    }
}
