using System;
using UnityEngine;

namespace PrireVo.WebGL
{
    /// <summary>
    /// The parameters a social network passes to the game's frame in the page address
    /// (?social=vk&amp;user_id=...). Outside a web page the address is empty and every value is
    /// empty, with SocialId.None.
    /// </summary>
    public static class IFrameParameters
    {
        public static SocialId SocialId
        {
            get { return SocialIdName.Parse(Get("social")); }
        }

        public static string UserId
        {
            get { return Get("user_id"); }
        }

        public static string AuthKey
        {
            get { return Get("auth_key"); }
        }

        public static string AppId
        {
            get { return Get("app_id"); }
        }

        public static string Languange
        {
            get { return Get("language"); }
        }

        private static string Get(string name)
        {
            var url = Application.absoluteURL ?? string.Empty;
            var query = url.IndexOf('?');
            if (query < 0)
            {
                return string.Empty;
            }
            foreach (var pair in url.Substring(query + 1).Split('&'))
            {
                var eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq) == name)
                {
                    return Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            return string.Empty;
        }
    }
}
