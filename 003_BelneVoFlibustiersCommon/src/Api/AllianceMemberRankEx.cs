/*
 * True for any rank except UndefinedRank, NotAMember and Chief. Those three can never be assigned
 * to a member.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    public static class AllianceMemberRankEx
    {
        public static bool CanBeAssignedToMember(AllianceMemberRank rank)
        {
            return rank != AllianceMemberRank.UndefinedRank && rank != AllianceMemberRank.NotAMember && rank != AllianceMemberRank.Chief;
        }
    }
}
