/*
 * Extension form of string.IsNullOrEmpty; calling it on a null reference returns true.
 */
namespace BelneVo.Flibustiers.Common.Utils
{
    public static class StringUtil
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
