/*
 * Wraps a list of survival-rate entries as a single message.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UnitSurvivalRatesList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public UnitSurvivalRatesList() {
            List = new List<UnitSurvivalRate>();
        }

        /// <summary>
        /// Each entry is written under tag 1 as a nested message; an empty list writes nothing and
        /// reads back as empty, not null.
        /// </summary>
        [ProtoMember(1)]
        public List<UnitSurvivalRate> List { get; set; }
    }
}
