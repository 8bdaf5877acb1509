/*
 * Game-data ids made of a kind's prefix and a number ("SuggestedQuest_12") travel as the number
 * alone; the kind gives the prefix back.
 */
namespace BelneVo.Flibustiers.Common.Utils
{
    public static class PrefixBasedIdUtils
    {
        public static string GetPrefix(PrefixBasedIdKind kind)
        {
            return kind + "_";
        }

        public static string DecompressPrefixBasedId(int id, PrefixBasedIdKind kind)
        {
            return GetPrefix(kind) + id;
        }

        public static bool TryCompressPrefixBasedId(string id, PrefixBasedIdKind kind, out int compressedId)
        {
            var prefix = GetPrefix(kind);
            compressedId = 0;
            return id != null && id.StartsWith(prefix) && int.TryParse(id.Substring(prefix.Length), out compressedId);
        }
    }
}
