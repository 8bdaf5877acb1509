/*
 * How strong one unit kind fights against each other kind, in percent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UnitKindModificatorsDescriptor : IExtensible
    {
        /// <summary>
        /// Always written, even for the enum's zero value, because IsRequired is set.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public CombatUnitKind UnitKind { get; set; }

        /// <summary>
        /// The percentages for this kind; starts empty, so a descriptor received without entries
        /// gives an empty list rather than null.
        /// </summary>
        [ProtoMember(2)]
        public List<UnitKindModificator> Modificators { get; set; } = new List<UnitKindModificator>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
