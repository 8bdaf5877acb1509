/*
 * Turns numbers, durations, timestamps, colours and timer state into display strings for the UI.
 * Large amounts are shortened with a B, M or K suffix and one truncated decimal, and smaller ones
 * are grouped with a narrow space. Durations are built from at most three week, day, hour, minute
 * and second blocks, with unit text from ScriptLocalization; the long Russian forms pick a plural
 * from the count's digits. ToTimerStr and ToTimeString both write into one static StringBuilder,
 * clearing it first and copying it out before they return. The timer helpers at the end read the
 * remaining seconds from Game.Timers against Game.TimeSource.Now and pass them to the same
 * formatters.
 */
using System;
using System.Globalization;
using System.Text;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class DataFormatEx
    {
        /// <summary>
        /// Each divisor is one tenth of its suffix's unit, so the quotient keeps one extra digit
        /// that FormatWithDot shows as the decimal: 1,000,000,000 / BDiv is 10, printed as "1B".
        /// </summary>
        private const ulong BDiv = 100000000;
        private const ulong MDiv = 100000;
        private const ulong KDiv = 100;
        /// <summary>
        /// U+2005 is a four-per-em space, used as the digit-group separator in place of commas.
        /// </summary>
        private const string AmountStringSeparator = "\u2005";
        private const string NonBreakeSpaceStr = "\u00A0";
        /// <summary>
        /// Shared by both duration formatters; each one resets Length to 0 before writing, so text
        /// from the previous call is dropped.
        /// </summary>
        private static readonly StringBuilder StrBuilding = new StringBuilder();

        public static string ToResourceString(this ulong resourceAmount, bool shortFormat = false)
        {
            // Thresholds are checked from the largest down, and the division truncates: 1,299,999
            // / MDiv is 12, printed as "1.2M" rather than rounded up to 1.3M.
            if (resourceAmount >= 1000000000)
            {
                return FormatWithDot(resourceAmount / BDiv, "B");
            }
            if (resourceAmount >= 1000000)
            {
                return FormatWithDot(resourceAmount / MDiv, "M");
            }
            // shortFormat lowers the K threshold from 10,000 to 1,000: 5,432 gives "5.4K" in short
            // form but "5 432" (with U+2005) otherwise.
            if (shortFormat && resourceAmount >= 1000)
            {
                return FormatWithDot(resourceAmount / KDiv, "K");
            }
            if (!shortFormat && resourceAmount >= 10000)
            {
                return FormatWithDot(resourceAmount / KDiv, "K");
            }
            return resourceAmount.ToCommaString();
        }

        public static string ToResourceString(this int resourceAmount, bool shortFormat = false)
        {
            // Widens to ulong and reuses the ulong rules, so 2,500,000 gives "2.5M".
            return ((ulong)resourceAmount).ToResourceString(shortFormat);
        }

        public static string ToCommaString(this ulong number)
        {
            // n0 groups digits with the current culture's separator and shows no decimals. Only
            // commas are then swapped for U+2005, so cultures that group with another character
            // keep that character.
            return string.Format("{0:n0}", number).ToSpacedString();
        }

        public static string ToCommaString(this double number)
        {
            // 0.## keeps at most two decimals and drops trailing zeros: 3.5 prints "3.5" and 3.456
            // prints "3.46".
            return string.Format("{0:0.##}", number).ToSpacedString();
        }

        public static string ToCommaString(this int number)
        {
            return string.Format("{0:n0}", number).ToSpacedString();
        }

        public static string ToCommaString(this long number)
        {
            return string.Format("{0:n0}", number).ToSpacedString();
        }

        public static string ToCommaString(this uint number)
        {
            return string.Format("{0:n0}", number).ToSpacedString();
        }

        public static string ToCommaString(this float number)
        {
            return string.Format("{0:0.##}", number).ToSpacedString();
        }

        public static string ToSpacedString(this string @string)
        {
            return @string.Replace(",", AmountStringSeparator);
        }

        public static string ToNoBreakSpaces(this string @string)
        {
            // Null or empty input is returned as it is. Otherwise every ordinary space becomes a
            // no-break space, so the text cannot wrap at that point.
            return string.IsNullOrEmpty(@string) ? @string : @string.Replace(" ", NonBreakeSpaceStr);
        }

        private static string FormatWithDot(ulong value, string letter)
        {
            // value holds the amount in tenths of the suffix unit: 153 splits into 15 and 3,
            // giving "15.3". A zero tenth is dropped, so 150 gives "15".
            var first = value / 10;
            var last = value % 10;
            return first + (last != 0 ? ("." + last) : string.Empty) + letter;
        }

        public static string ToResourceString(this long resourceAmount)
        {
            // The sign is printed on its own and the magnitude goes through the ulong rules, so
            // -1,500,000 gives "-1.5M". Math.Abs throws OverflowException for long.MinValue.
            var signPrefix = (resourceAmount >= 0 ? string.Empty : "-");
            return signPrefix + ((ulong)Math.Abs(resourceAmount)).ToResourceString();
        }

        /// <summary>
        /// Shows at most three units, starting from the largest. The added second shows a
        /// countdown's current second rounded up, so 0.4 s reads as 1 s. Without displayDays, whole
        /// days count as hours.
        /// </summary>
        public static string ToTimerStr(this TimeSpan timeSpan, bool withSeconds = true, bool displayDays = true)
        {
            StrBuilding.Length = 0;
            // Each block that is appended uses one of three slots. Weeks and days are appended
            // without checking for a free slot, because they are the first two blocks and cannot
            // use up all three.
            var resultableBlocks = 3;
            timeSpan += TimeSpan.FromSeconds(1);

            // After the added second, exactly one hour (for example an input of 59:59) is shown as
            // "60" plus the minute unit, with no leading space, instead of as an hour block.
            if (timeSpan.Days <= 0 && timeSpan.Hours == 1 && timeSpan.Minutes == 0 && timeSpan.Seconds == 0)
            {
                StrBuilding.Append(60);
                StrBuilding.Append(ScriptLocalization.MinuteFormat);
                return StrBuilding.ToString();
            }

            // Every block starts with a space, so the result normally begins with one: 10 days
            // gives " 1" plus the week unit, then " 3" plus the day unit.
            if (displayDays && timeSpan.Days / 7 > 0)
            {
                StrBuilding.Append(' ');
                StrBuilding.Append(timeSpan.Days / 7);
                StrBuilding.Append(ScriptLocalization.WeekFormat);
                resultableBlocks--;
            }
            if (displayDays && timeSpan.Days % 7 > 0)
            {
                StrBuilding.Append(' ');
                StrBuilding.Append(timeSpan.Days % 7);
                StrBuilding.Append(ScriptLocalization.DayFormat);
                resultableBlocks--;
            }
            // TotalHours is truncated to int, so 2 days 3 hours becomes 51 hours when days are not
            // displayed.
            var hours = displayDays ? timeSpan.Hours : (int)timeSpan.TotalHours;
            // Once three blocks are used, smaller units are dropped: 8 days 3 h 5 min shows the
            // week, day and hour blocks only.
            if (hours > 0 && resultableBlocks > 0)
            {
                StrBuilding.Append(' ');
                StrBuilding.Append(hours);
                StrBuilding.Append(ScriptLocalization.HourFormat);
                resultableBlocks--;
            }
            if (timeSpan.Minutes > 0 && resultableBlocks > 0)
            {
                StrBuilding.Append(' ');
                StrBuilding.Append(timeSpan.Minutes);
                StrBuilding.Append(ScriptLocalization.MinuteFormat);
                resultableBlocks--;
            }
            // Seconds cannot be negative for a non-negative span, so a seconds block, including 0,
            // is added whenever withSeconds is set and a slot is free: an input of 1:59 becomes
            // 2:00 and prints " 2" minutes " 0" seconds.
            if (withSeconds && timeSpan.Seconds >= 0 && resultableBlocks > 0)
            {
                StrBuilding.Append(' ');
                StrBuilding.Append(timeSpan.Seconds);
                StrBuilding.Append(ScriptLocalization.SecondFormat);
            }
            return StrBuilding.ToString();
        }

        public static string ToTimeString(this TimeSpan timeSpan, bool longLocalization = false)
        {
            StrBuilding.Length = 0;
            var resultableBlocks = 3;
            // Unlike ToTimerStr, no second is added here; exactly one hour still turns into "60"
            // plus the minute unit.
            if (timeSpan.Days <= 0 && timeSpan.Hours == 1 && timeSpan.Minutes == 0 && timeSpan.Seconds == 0)
            {
                // With longLocalization the unit is a word chosen by GetLongTimeString, placed
                // after a space. Otherwise the short format text follows the number directly.
                StrBuilding.AppendFormat("{0}{1}", 60, longLocalization ? " " + GetLongTimeString(60, TimeKind.Minutes) : ScriptLocalization.MinuteFormat);
                return StrBuilding.ToString();
            }
            if (timeSpan.Days / 7 > 0)
            {
                StrBuilding.AppendFormat(" {0}{1}", timeSpan.Days / 7, longLocalization ? " " + GetLongTimeString(timeSpan.Days / 7, TimeKind.Weeks) : ScriptLocalization.WeekFormat);
                resultableBlocks--;
            }
            if (timeSpan.Days % 7 > 0)
            {
                StrBuilding.AppendFormat(" {0}{1}", timeSpan.Days % 7, longLocalization ? " " + GetLongTimeString(timeSpan.Days % 7, TimeKind.Days) : ScriptLocalization.DayFormat);
                resultableBlocks--;
            }
            if (timeSpan.Hours > 0 && resultableBlocks > 0)
            {
                StrBuilding.AppendFormat(" {0}{1}", timeSpan.Hours, longLocalization ? " " + GetLongTimeString(timeSpan.Hours, TimeKind.Hours) : ScriptLocalization.HourFormat);
                resultableBlocks--;
            }
            if (timeSpan.Minutes > 0 && resultableBlocks > 0)
            {
                StrBuilding.AppendFormat(" {0}{1}", timeSpan.Minutes, longLocalization ? " " + GetLongTimeString(timeSpan.Minutes, TimeKind.Minutes) : ScriptLocalization.MinuteFormat);
                resultableBlocks--;
            }
            // Zero seconds are skipped, so a zero span returns an empty string and exactly 2
            // minutes gives " 2" plus the minute unit only.
            if (timeSpan.Seconds > 0 && resultableBlocks > 0)
            {
                StrBuilding.AppendFormat(" {0}{1}", timeSpan.Seconds, longLocalization ? " " + GetLongTimeString(timeSpan.Seconds, TimeKind.Seconds) : ScriptLocalization.SecondFormat);
            }
            return StrBuilding.ToString();
        }

        private enum TimeKind
        {
            Weeks,
            Days,
            Hours,
            Minutes,
            Seconds,
        }

        /// <summary>
        /// Picks the Single, Few or plain Long unit text from the count's digits; timeKind only
        /// chooses which of the five units is returned.
        /// </summary>
        private static string GetLongTimeString(int count, TimeKind timeKind)
        {
            var lastDigitOfCount = count % 10;
            switch (LocalizationManager.CurrentLanguageCode)
            {
                case "ru":
                    {
                        // Counts whose tens digit is 1, or whose last digit is 0 or 5 to 9, take
                        // the plain Long form (12, 25, 30). Of the rest, counts ending in 1 take
                        // Single (1, 21), and counts ending in 2 to 4 take Few (3, 22).
                        if (count / 10 % 10 == 1 || lastDigitOfCount > 4 || lastDigitOfCount == 0)
                        {
                            switch (timeKind)
                            {
                                case TimeKind.Weeks:
                                    return ScriptLocalization.WeekFormatLong;
                                case TimeKind.Days:
                                    return ScriptLocalization.DayFormatLong;
                                case TimeKind.Hours:
                                    return ScriptLocalization.HourFormatLong;
                                case TimeKind.Minutes:
                                    return ScriptLocalization.MinuteFormatLong;
                                case TimeKind.Seconds:
                                    return ScriptLocalization.SecondFormatLong;
                                default:
                                    throw new ArgumentOutOfRangeException("timeKind", timeKind, null);
                            }
                        }
                        if (lastDigitOfCount == 1)
                        {
                            switch (timeKind)
                            {
                                case TimeKind.Weeks:
                                    return ScriptLocalization.WeekFormatLongSingle;
                                case TimeKind.Days:
                                    return ScriptLocalization.DayFormatLongSingle;
                                case TimeKind.Hours:
                                    return ScriptLocalization.HourFormatLongSingle;
                                case TimeKind.Minutes:
                                    return ScriptLocalization.MinuteFormatLongSingle;
                                case TimeKind.Seconds:
                                    return ScriptLocalization.SecondFormatLongSingle;
                                default:
                                    throw new ArgumentOutOfRangeException("timeKind", timeKind, null);
                            }
                        }

                        switch (timeKind)
                        {
                            case TimeKind.Weeks:
                                return ScriptLocalization.WeekFormatLongFew;
                            case TimeKind.Days:
                                return ScriptLocalization.DayFormatLongFew;
                            case TimeKind.Hours:
                                return ScriptLocalization.HourFormatLongFew;
                            case TimeKind.Minutes:
                                return ScriptLocalization.MinuteFormatLongFew;
                            case TimeKind.Seconds:
                                return ScriptLocalization.SecondFormatLongFew;
                            default:
                                throw new ArgumentOutOfRangeException("timeKind", timeKind, null);
                        }
                    }
                default:
                    {
                        // Other languages use two forms: a last digit of 1 (1, 21) gives Single,
                        // and every other count gives Long.
                        if (lastDigitOfCount == 1)
                        {
                            switch (timeKind)
                            {
                                case TimeKind.Weeks:
                                    return ScriptLocalization.WeekFormatLongSingle;
                                case TimeKind.Days:
                                    return ScriptLocalization.DayFormatLongSingle;
                                case TimeKind.Hours:
                                    return ScriptLocalization.HourFormatLongSingle;
                                case TimeKind.Minutes:
                                    return ScriptLocalization.MinuteFormatLongSingle;
                                case TimeKind.Seconds:
                                    return ScriptLocalization.SecondFormatLongSingle;
                                default:
                                    throw new ArgumentOutOfRangeException("timeKind", timeKind, null);
                            }
                        }
                        switch (timeKind)
                        {
                            case TimeKind.Weeks:
                                return ScriptLocalization.WeekFormatLong;
                            case TimeKind.Days:
                                return ScriptLocalization.DayFormatLong;
                            case TimeKind.Hours:
                                return ScriptLocalization.HourFormatLong;
                            case TimeKind.Minutes:
                                return ScriptLocalization.MinuteFormatLong;
                            case TimeKind.Seconds:
                                return ScriptLocalization.SecondFormatLong;
                            default:
                                throw new ArgumentOutOfRangeException("timeKind", timeKind, null);
                        }
                    }
            }
        }

        public static string ToTimerStr(this long seconds)
        {
            // Seconds become a TimeSpan, formatted with the default withSeconds and displayDays
            // settings.
            return TimeSpan.FromSeconds(seconds).ToTimerStr();
        }

        public static string ToTimeString(this long seconds, bool longLocalization = false)
        {
            return TimeSpan.FromSeconds(seconds).ToTimeString(longLocalization);
        }

        public static string ToTimeString(this ulong seconds, bool longLocalization = false)
        {
            return TimeSpan.FromSeconds(seconds).ToTimeString(longLocalization);
        }

        public static string ToTimerStr(this ulong seconds)
        {
            return TimeSpan.FromSeconds(seconds).ToTimerStr();
        }

        public static string ToLocalTimeString(this long seconds)
        {
            // Takes the difference in seconds between the given moment and Game.TimeSource.Now;
            // the cast to ulong drops any fraction before formatting.
            var localSec = new LocalTicks(seconds).Subtract(Game.TimeSource.Now).TotalSeconds;
            return ((ulong)localSec).ToTimeString();
        }

        public static string ToLocalUtcTimeString(this long seconds)
        {
            // The value is read as DateTime ticks in UTC. After ToLocalTime it converts to a
            // DateTimeOffset with the local offset, so subtracting UtcNow gives the real time
            // remaining.
            var realDateTime = new DateTime(seconds, DateTimeKind.Utc).ToLocalTime();
            var timeSpan = realDateTime - DateTimeOffset.UtcNow;
            return timeSpan.ToTimeString();
        }

        public static string ToLocalTimeString(this LocalTicks localTicks)
        {
            var localSec = localTicks.Subtract(Game.TimeSource.Now).TotalSeconds;
            return ((ulong)localSec).ToTimeString();
        }

        /// <summary>
        /// Input is in tenths of a percent, for example 125 becomes 0.125 and the % format scales it
        /// by 100, printing "12.5%". The result uses the current culture.
        /// </summary>
        public static string ToPersentString(this long value)
        {
            return (((float)value / 1000)).ToString("#0.#%");
        }

        public static string ToPersentString(this ulong value)
        {
            // Uses the same tenths-of-a-percent scaling and current culture as the long overload.
            return (((float)value / 1000)).ToString("#0.#%");
        }

        public static string ToPersentString(this float value)
        {
            // Here the value is already a fraction, and the invariant culture fixes the dot as the
            // decimal mark: 0.125f gives "12.5%".
            return value.ToString("#0.#%", CultureInfo.InvariantCulture);
        }

        public static string ToDateTimeString(this long ticks)
        {
            var dateTime = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
            // In a custom format, "/" is replaced by the current culture's date separator, so the
            // output is not always separated by slashes.
            return dateTime.ToString("HH:mm dd/MM/yyyy");
        }

        public static string ToHourMinutString(this long ticks)
        {
            var dateTime = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
            return dateTime.ToString("HH:mm");
        }

        public static string ToDayMonthYearString(this long ticks)
        {
            var dateTime = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
            // The leading space is part of the output.
            return dateTime.ToString(" dd/MM/yyyy");
        }

        public static string ToRGBHex(this Color32 c)
        {
            // Color32 converts to a Color with channels in 0..1 and then follows the hex path
            // below.
            return ToRGBHex((Color)c);
        }

        public static string ToRGBHex(this Color c)
        {
            // Alpha is left out: a Color of (1, 0.5, 0) gives "#FF7F00".
            return string.Format("#{0:X2}{1:X2}{2:X2}", ToByte(c.r), ToByte(c.g), ToByte(c.b));
        }

        public static string RemoveEndSymbol(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            // Every NUL character is removed, not only trailing ones; null input yields an empty
            // string.
            return str.Replace("\0", string.Empty);
        }

        private static byte ToByte(float f)
        {
            f = Mathf.Clamp01(f);
            // Clamping keeps channels inside 0..1, and the cast truncates, so 0.5 becomes 127, not
            // 128.
            return (byte)(f * 255);
        }

        #region New

        public static string ToTimeString(this TimerId timerId)
        {
            // If the timer cannot be found, the result is an empty string rather than an error.
            // The remaining seconds are measured from Game.TimeSource.Now.
            var info = Game.Timers.GetTimerInfo(timerId);
            if (info == null)
                return string.Empty;

            return info.SecondsToFinish(Game.TimeSource.Now).ToTimeString();
        }

        public static string ToTimerStr(this TimerId timerId)
        {
            var info = Game.Timers.GetTimerInfo(timerId);
            if (info == null)
                return string.Empty;

            return info.SecondsToFinish(Game.TimeSource.Now).ToTimerStr();
        }

        public static string ToTimerStr(this TimerInfo info)
        {
            // No lookup happens here, so info must not be null.
            return info.SecondsToFinish(Game.TimeSource.Now).ToTimerStr();
        }

        public static string ToTimeString(this TimerInfo info)
        {
            return info.SecondsToFinish(Game.TimeSource.Now).ToTimeString();
        }

        public static TimeSpan ToTimeSpan(this TimerInfo info)
        {
            return TimeSpan.FromSeconds(info.SecondsToFinish(Game.TimeSource.Now));
        }

        public static TimeSpan ToTimeSpan(this TimerId timerId)
        {
            var info = Game.Timers.GetTimerInfo(timerId);
            // A timer that cannot be found reports a zero span.
            if (info == null)
                return TimeSpan.Zero;

            return TimeSpan.FromSeconds(info.SecondsToFinish(Game.TimeSource.Now));
        }

        #endregion
    }
}
