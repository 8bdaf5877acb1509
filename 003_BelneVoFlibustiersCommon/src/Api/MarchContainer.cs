/*
 * Bundles any number of MarchVisualData entries into one message.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchContainer : IExtensible
    {
        public MarchContainer()
        {
            // Starting with an empty list means a message with no marches reads back as an empty
            // list rather than null.
            Marches = new List<MarchVisualData>();
        }

        [ProtoMember(1)]
        public List<MarchVisualData> Marches { get; set; }
        
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
