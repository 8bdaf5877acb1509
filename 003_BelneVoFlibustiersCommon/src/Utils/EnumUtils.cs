/*
 * Converts enum names from game data to enum values, falling back to a given default.
 */
using System;

namespace BelneVo.Flibustiers.Common.Utils
{
    public static class EnumUtils
    {
        public static T ToEnum<T>(string value, T defaultValue) where T : struct
        {
            T result;
            return TryConvertToEnum(value, defaultValue, out result) ? result : defaultValue;
        }

        public static bool TryConvertToEnum<T>(string value, T defaultValue, out T result) where T : struct
        {
            // Enum.TryParse ignores case, so "food" matches Food, but it also accepts numeric
            // strings, so IsDefined is needed to turn down a number such as "99" that names no
            // member; a null or empty name fails at once.
            if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result) && Enum.IsDefined(typeof(T), result))
            {
                return true;
            }

            result = defaultValue;
            return false;
        }

        public static bool TryConvertToEnum<T>(int value, T defaultValue, out T result) where T : struct
        {
            // Only a value that some member has is converted; any other int yields the default and
            // false.
            if (Enum.IsDefined(typeof(T), value))
            {
                result = (T)Enum.ToObject(typeof(T), value);
                return true;
            }

            result = defaultValue;
            return false;
        }
    }
}
