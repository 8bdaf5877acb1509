/*
 * Extension helpers for chat message entries. They turn a message's UTC tick timestamp into a
 * local calendar day and a day label, pick the first social id beginning with "fb", and load the
 * sender's avatar sprite. The ClientChatMessageEntry overloads forward to the wrapped Message, so
 * both types share one implementation.
 */
using System;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions
{
    public static class ChatMessageEntryEx
    {
        public static DateTime GetDay(this ClientChatMessageEntry message)
        {
            return message.Message.GetDay();
        }

        public static DateTime GetDay(this ChatMessageEntry message)
        {
            // Ticks are read as UTC, shifted to the device's local zone, then cut to midnight. For
            // example, 23:30 UTC seen at UTC+2 is 01:30 the next day, so the message falls on the
            // next calendar date.
            return new DateTime(message.TimeUtcTicks, DateTimeKind.Utc).ToLocalTime().Date;
        }

        public static string GetDayStr(this ClientChatMessageEntry message)
        {
            return message.Message.GetDayStr();
        }

        public static string GetDayStr(this ChatMessageEntry message)
        {
            var day = message.GetDay();
            // Both sides are local dates. Today and yesterday return the literal labels below; any
            // other day, past or future, falls through to the current culture's short date format.
            if (DateTime.Today == day)
            {
                return "Chat_Today";
            }
            else if (DateTime.Today.AddDays(-1) == day)
            {
                return "Chat_Yesterday";
            }
            return day.ToShortDateString();
        }

        public static string FbId(this ChatMessageEntry message)
        {
            if (message == null || message.SocialIds == null)
            {
                return string.Empty;
            }

            // Only the first matching entry is returned. No match, a null message or a null list
            // all give an empty string.
            var index = message.SocialIds.FindIndex(socialId => socialId.StartsWith("fb"));
            return index >= 0 ? message.SocialIds[index] : string.Empty;
        }

        public static AsyncSprite LoadAvatar(this ChatMessageEntry message, bool smallAvatar = false)
        {
            return IconPreloader.LoadAvatar(message.AvatarInfo, smallAvatar);
        }
    }
}
