/*
 * Tells a member about their new rank and roles in an alliance. Roles travel as an int array and
 * are cast from AllianceMemberRole by the constructor that takes them.
 */
using System.Linq;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceMemberStatusNotification : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Defaults to Chief and an empty roles array, so AllianceMemberRoles is not null when the
        /// roles field is missing from the message.
        /// </summary>
        public AllianceMemberStatusNotification() //protobuf
        {
            NewRank = AllianceMemberRank.Chief;
            AllianceMemberRoles = new int[0];
        }

        public AllianceMemberStatusNotification(AllianceId allianceId, AllianceMemberRank rank, params AllianceMemberRole[] roles)
        {
            AllianceId = allianceId;
            NewRank = rank;
            // Each role becomes its underlying int. Receivers cast it back to AllianceMemberRole.
            AllianceMemberRoles = roles.Select(x => (int)x).ToArray();
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceMemberRank NewRank { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public AllianceId AllianceId { get; set; }

        [ProtoMember(3, IsRequired = false)]
        public int[] AllianceMemberRoles { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
