/*
 * Holds two alliance messages: one sets a member's rank and roles, and one reports that a group of
 * halls moved into a new state. Rank, roles and hall state are plain int codes whose meanings
 * these classes do not define.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SetRankAndRoleRequest : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public SetRankAndRoleRequest()
        {
            // Starts as an empty array, so a request sent with no roles (tag 3 absent) reads back
            // as zero roles instead of null.
            Roles = new int[0];
        }

        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Rank { get; set; }

        [ProtoMember(3)]
        public int[] Roles { get; set; }
    }
    [ProtoContract]
    public class AllianceHallsStateChangedNotification : IExtensible
    {
        private IExtension extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public AllianceHallsStateChangedNotification()
        {
            // Filled here so a notification with no hall ids still gives the receiver an empty
            // list to iterate.
            HallIds = new List<AllianceHallId>();
        }

        [ProtoMember(1)]
        public List<AllianceHallId> HallIds { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int AllianceHallState { get; set; }
    }

}
