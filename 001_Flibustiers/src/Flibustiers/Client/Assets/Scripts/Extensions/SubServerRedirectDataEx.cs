/*
 * Formats a redirect target as host, a colon and the port, so port 5055 yields "host:5055", with
 * no scheme prefix.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.Scripts.Extensions
{
    public static class SubServerRedirectDataEx
    {
        public static string GetUrl(this SubServerRedirectData data)
        {
            return string.Format("{0}:{1}", data.Host, data.Port);
        }
    }
}
