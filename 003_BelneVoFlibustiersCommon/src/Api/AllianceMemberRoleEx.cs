/*
 * Helpers for a member's list of roles. Four "sole" roles must stand alone in the list, while all
 * other roles can be combined. The helpers build standard lists, change a list in place, check
 * whether sole roles are mixed with others, and compare two lists without regard to order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVo.Flibustiers.Common.Api
{
    public static class AllianceMemberRoleEx
    {
        /// <summary>
        /// These roles are only valid as the single entry in a list.
        /// </summary>
        private static AllianceMemberRole[] SoleRoles = new[]{AllianceMemberRole.NoRole, AllianceMemberRole.PunishedRole,
            AllianceMemberRole.ChiefRole, AllianceMemberRole.UndefinedRole};

        public static List<AllianceMemberRole> GetAllEffectiveRoles()
        {
            // Every declared role except the four sole roles, in ascending order of value. Except
            // also drops duplicate values.
            return ((AllianceMemberRole[])Enum.GetValues(typeof(AllianceMemberRole))).Cast<AllianceMemberRole>().Except(SoleRoles).ToList();
        }

        public static List<AllianceMemberRole> GetChiefRoles()
        {
            return new[] { AllianceMemberRole.ChiefRole }.ToList();
        }

        public static List<AllianceMemberRole> GetRookieRoles()
        {
            return new[] { AllianceMemberRole.NoRole }.ToList();
        }

        public static bool HasNoRoles(List<AllianceMemberRole> memberRoles)
        {
            // True for an empty list or for exactly [NoRole]. A null list makes Any throw
            // ArgumentNullException.
            return !memberRoles.Any() || (memberRoles.Count == 1 && memberRoles.First() == AllianceMemberRole.NoRole);
        }

        public static void SetAllEffectiveRoles(List<AllianceMemberRole> memberRoles)
        {
            // Changes the caller's list in place, so every holder of that list sees the change.
            memberRoles.Clear();

            memberRoles.AddRange(GetAllEffectiveRoles());
        }

        public static void SetSoleRole(AllianceMemberRole memberRole, List<AllianceMemberRole> roles)
        {
            roles.Clear();
            roles.Add(memberRole);
        }

        public static bool AreMutualyExclusive(List<AllianceMemberRole> roles)
        {
            // For example, [NoRole, X] gives true, [ChiefRole] gives false, and [X, Y] with no
            // sole role gives false.
            if (roles.Intersect(SoleRoles).Any() && roles.Count != 1)
            {
                return true;
            }

            return false;
        }

        public static bool CanBeAssignedToMember(AllianceMemberRole role)
        {
            // Rejects only the enum's default value, which is zero.
            return role != default(AllianceMemberRole);
        }

        public static bool AreEqual(this List<AllianceMemberRole> first, List<AllianceMemberRole> second)
        {
            // Sorting makes the comparison ignore order, but duplicates still count: [A, A, B] is
            // not equal to [A, B].
            return first.OrderBy(x => x).SequenceEqual(second.OrderBy(x => x));
        }
    }
}
