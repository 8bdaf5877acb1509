/*
 * Game data of one alliance hall kind, by its number, the bonus it gives, the territory it
 * covers and the boosts its holders get.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceHallKindDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int AllianceHallBonusKind { get; set; }

        /// <summary>
        /// The corners of the territory the hall's bonus covers, both inclusive.
        /// </summary>
        [ProtoMember(3)]
        public KingdomLocationPair TeritoryBoundaries { get; set; }

        /// <summary>
        /// The boosts the hall gives the alliance that holds it.
        /// </summary>
        [ProtoMember(4)]
        public List<SimpleBoostValue> Boosts { get; set; } = new List<SimpleBoostValue>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
