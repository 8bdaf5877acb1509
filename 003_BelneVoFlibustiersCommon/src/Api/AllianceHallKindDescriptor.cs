/*
 * Game data of one alliance hall kind, by its number, the bonus it gives and the territory it
 * covers.
 */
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

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
