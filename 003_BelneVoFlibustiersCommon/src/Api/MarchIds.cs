/*
 * Carries a list of march identifiers as one message, with each id written as a nested message
 * under tag 1.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchIds : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public MarchIds() {
            // Starts empty, so callers never meet a null list.
            Ids = new List<MarchId>();
        }

        [ProtoMember(1)]
        public List<MarchId> Ids { get; set; }
    }
}
