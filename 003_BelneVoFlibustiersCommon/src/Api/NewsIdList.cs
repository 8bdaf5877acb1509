/*
 * Sends a list of news ids as a repeated long field.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class NewsIdList : ProtoBuf.IExtensible
    {
        public NewsIdList()
        {
            // Uses an empty array instead of null, so a list with no ids reads back as a
            // zero-length array.
            Ids = new long[0];
        }

        [ProtoMember(1)]
        public long[] Ids { get; set; }
        
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
