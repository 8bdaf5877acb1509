/*
 * Wraps an optional kingdom location. When tag 1 is absent, Location stays null; fields this class
 * does not declare are kept in the extension store.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class MarchDestination : ProtoBuf.IExtensible
    {
        [ProtoMember(1)]
        public KingdomLocation Location { get; set; }
        
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
