/*
 * Declares bit-flag enums for push notification categories and preferences, so values combine with
 * bitwise OR and are tested with bitwise AND.
 */
using System;

namespace BelneVo.Flibustiers.Common.PushNotifications
{
    [Flags]
    public enum NotificationCategoryKind
    {
        Unknown = 0,

        Building = 1 << 0,
        Research = 1 << 1,
        Units = 1 << 2,
        Craft = 1 << 3,
        Bases = 1 << 4,
        Trade = 1 << 5,
        Reward = 1 << 6,
        War = 1 << 7,
        News = 1 << 8,
        Booster = 1 << 9,
        Shield = 1 << 10,
        Hero = 1 << 11,
        Quests = 1 << 12,
        Training = 1 << 13,
        Messages = 1 << 14,
        /// <summary>
        /// All sets bits 0 through 14, which equals 2^15 - 1 = 32767; any new category must also be
        /// added here.
        /// </summary>
        All = Building | Research | Units | Craft | Bases |
              Trade | Reward | War | News | Booster | Shield |
              Hero | Quests | Training | Messages
    }

    [Flags]
    public enum NotificationPreferenceKind
    {
        UsualNotification = 1 << 0,
        CriticalNotification = 1 << 1,
        // The names the settings screens use: other notifications and those that need an answer.
        Usual = UsualNotification,
        Default = UsualNotification,
        Critical = CriticalNotification,
        NeedAnswers = CriticalNotification
    }
}
