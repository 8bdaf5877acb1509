/*
 * Alliance actions a member role may be allowed; game data names them by number.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceManagementActionType
    {
        /// <summary>
        /// Zero means no action is allowed; it is also what an unset field holds.
        /// </summary>
        NothingAllowed = 0,
        AddUser = 1,
        AllianceChangeBanner = 2,
        AllianceChangeDescription = 3,
        AllianceChangeName = 4,
        AllianceDefaultAdmissionType = 5,
        AllianceDisband = 6,
        AllianceInvitesAndRequestsManagement = 7,
        AllianceWall = 8,
        AssigningRolesAndRank = 9,
        /// <summary>
        /// CanViewApplications is another name for 7, so any role allowed to manage invites and
        /// requests may also view applications.
        /// </summary>
        CanViewApplications = AllianceInvitesAndRequestsManagement,
        /// <summary>
        /// No action has the number 10.
        /// </summary>
        ChangeAHTax = 11,
        DesireToSendMessageToMembers = 12,
        DismissMember = 13,
        EnableEncounteringEnemyArmy = 14,
        HallOnslaught = 15,
        MakeAllianceHallConvoy = 16,
        StartJointAttack = 17,
    }
}
