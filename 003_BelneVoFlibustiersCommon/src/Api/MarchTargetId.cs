/*
 * Identifies a march target as a user, an alliance hall, an NPC citadel or a bare NPC, and every
 * member is optional on the wire. Each factory sets a single id. The MarchTargetKind property is
 * computed rather than serialized, and it works out the kind from which ids are present.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchTargetId : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        public UserId UserId { get; set; }

        [ProtoMember(2)]
        public AllianceHallId HallId { get; set; }

        [ProtoMember(3)]
        public KingdomLocation Location { get; set; }

        [ProtoMember(4)]
        public bool IsNpc
        {
            get { return __pbn__IsNpc.GetValueOrDefault(); }
            set { __pbn__IsNpc = value; }
        }
        public bool ShouldSerializeIsNpc() { return __pbn__IsNpc != null; }
        public void ResetIsNpc() { __pbn__IsNpc = null; }
        private bool? __pbn__IsNpc;

        [ProtoMember(5)]
        public NpcCitadelId CitadelId { get; set; }

        public static MarchTargetId FromUserId(UserId userId)
        {
            return new MarchTargetId
            {
                UserId = userId
            };
        }

        public static MarchTargetId FromAllianceHallId(AllianceHallId hallId)
        {
            return new MarchTargetId
            {
                HallId = hallId
            };
        }

        public static MarchTargetId FromNpcCitadelId(NpcCitadelId citadelId)
        {
            return new MarchTargetId
            {
                CitadelId = citadelId
            };
        }

        public MarchTargetKind MarchTargetKind 
        {
            get
            {
                // Checked in a fixed order: a user whose Id is above 0 wins, then a hall, then a
                // citadel. A UserId whose Id is 0 is skipped, so such a UserId together with a
                // HallId gives AllianceHallTargetKind.
                if (UserId != null && UserId.Id > 0)
                {
                    return MarchTargetKind.UserTargetKind;
                }
                else if (HallId != null)
                {
                    return MarchTargetKind.AllianceHallTargetKind;
                }
                else if (CitadelId != null)
                {
                    return MarchTargetKind.NpcCitadelTargetKind;
                }
                else
                {
                    // With no id present, only the IsNpc flag chooses between Npc and
                    // UndefinedTargetKind; IsNpc is ignored whenever an id is set.
                    return IsNpc ? MarchTargetKind.Npc : MarchTargetKind.UndefinedTargetKind;
                }
            }
        }
    }
}
