/*
 * Trains units of one type.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class TrainRequest : IExtensible
    {
        /// <summary>
        /// IsRequired writes the unit type even when it is the enum's zero value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public CombatUnitType UnitType { get; set; }

        /// <summary>
        /// Unsigned, so no negative count can be expressed; it is also always written, even when 0.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public ulong Amount { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
