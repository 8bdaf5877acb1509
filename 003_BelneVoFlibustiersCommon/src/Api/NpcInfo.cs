/*
 * Describes one NPC on the wire: its kind, army, level, owner number, loot and identifying NpcId.
 * Every member is required, so protobuf-net writes each one even when it holds a default value.
 * The full constructor is for building instances in code; the serializer uses the parameterless
 * one and then fills the properties.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class NpcInfo : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int Kind { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ArmyState ArmyState { get; set; }

        /// <summary>
        /// Fields are identified on the wire by these tag numbers, not by property order, so
        /// existing tags cannot be renumbered without breaking messages already in use.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public int Level { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public long UserId { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public LootBag Loot { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public NpcId NpcId { get; set; }

        public NpcInfo(int kind, ArmyState armyState, int level, long userId, LootBag loot, NpcId npcId)
        {
            Kind = kind;
            ArmyState = armyState;
            Level = level;
            UserId = userId;
            Loot = loot;
            NpcId = npcId;
        }

        public NpcInfo()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
