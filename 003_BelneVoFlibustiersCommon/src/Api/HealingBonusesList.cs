/*
 * Wraps all healing bonus tiers in one message so they can be sent or stored together.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HealingBonusesList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public HealingBonusesList() {
            // Created up front so callers can add tiers straight away, and a message with no tiers
            // deserializes to an empty list.
            List = new List<HealingBonusData>();
        }

        [ProtoMember(1)]
        public List<HealingBonusData> List { get; set; }
    }
}
