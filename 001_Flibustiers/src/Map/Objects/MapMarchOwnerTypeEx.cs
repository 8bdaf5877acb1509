/*
 * Provides extension checks on a march owner type: membership in a set, and tests for single
 * values.
 */
using Map.Objects;

namespace Map.Objects
{
    public static class MapMarchOwnerTypeEx
    {
        /// <summary>
        /// Returns true when type is among the given values, using IndexOf. Self.Any(Enemy, Clan)
        /// is false, and a call with no values is false.
        /// </summary>
        public static bool Any(this MapMarchOwnerType type, params MapMarchOwnerType[] types)
        {
            return System.Array.IndexOf(types, type) != -1;
        }

        public static bool IsSelf(this MapMarchOwnerType type)
        {
            return type == MapMarchOwnerType.Self;
        }

        public static bool IsEnemy(this MapMarchOwnerType type)
        {
            return type == MapMarchOwnerType.Enemy;
        }

        public static bool IsClan(this MapMarchOwnerType type)
        {
            return type == MapMarchOwnerType.Clan;
        }

        public static bool IsClanJoinAttack(this MapMarchOwnerType type)
        {
            return type == MapMarchOwnerType.ClanJoinAttack;
        }
    }
}
