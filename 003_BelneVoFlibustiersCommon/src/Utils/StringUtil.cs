namespace BelneVo.Flibustiers.Common.Utils
{
    public static class StringUtil
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
