/*
 * Defines one healing bonus tier: a level range, two influence thresholds and the healing boost it
 * applies. HealingBonusesList carries the full set of tiers.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HealingBonusData : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// Nothing here relates LevelMin to LevelMax; any ordering between them is left to whoever
        /// fills in the tier.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int LevelMin { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int LevelMax { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong InfluenceCrit { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ulong InfluenceMax { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public SimpleBoostValue HealingBoost { get; set; }
    }
}
