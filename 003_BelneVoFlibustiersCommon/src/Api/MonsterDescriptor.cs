/*
 * Describes one monster kind at one level. It holds the kind as an id and a string, health, xp per
 * hp, a hit loot id and a destroy loot id, materials to show, hit energy, an npc flag, an amount
 * per area and a biome zone.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MonsterDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public int MonsterKindId { get; set; }

        /// <summary>
        /// Declared out of tag order. protobuf-net identifies fields by tag, so MonsterKind stays
        /// tag 8 on the wire wherever it sits in the class.
        /// </summary>
        [ProtoMember(8, IsRequired = true)]
        public string MonsterKind { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Level { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong Health { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public long XpPerHp { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public string HitLootId { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public string DestroyLootId { get; set; }

        [ProtoMember(7)]
        public List<string> MaterialsToShow { get; set; }

        [ProtoMember(9, IsRequired = true)]
        public long HitEnergy { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public bool IsNpc { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public int AmountPerArea { get; set; }

        [ProtoMember(12, IsRequired = true)]
        public int BiomeZone { get; set; }

        public MonsterDescriptor()
        {
            // MaterialsToShow starts empty, so a monster with no materials reads back with an
            // empty list.
            MaterialsToShow = new List<string>();
        }

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
