// Stands in for the Facebook SDK for Unity (Facebook.Unity): its DateTime helper.
using System;

namespace Facebook.Unity
{
    public static class FacebookDateTimeExtensions
    {
        // Whole seconds since 1970-01-01 UTC.
        public static long TotalSeconds(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
