/*
 * Builds the localization key for a push notification kind by putting "Push_" before the enum
 * value's name (or its number if the value has no name). The result is interned, so calls with the
 * same kind share one string instance.
 */
using System.Text;

namespace BelneVo.Flibustiers.Common.PushNotifications
{
    public static class PushNotificationKindEx
    {
        public static string GetLocKey(this PushNotificationKind inst)
        {
            var keyBuilder = new StringBuilder();
            keyBuilder.Append("Push_");
            keyBuilder.Append(inst);
            return string.Intern(keyBuilder.ToString());
        }
    }

}
