/*
 * Wraps string pairs as one message. A plain list keeps the order of insertion and does not stop
 * duplicate keys.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class StringPairList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public StringPairList() {
            // Created here so an empty message reads back as an empty list.
            List = new List<StringPair>();
        }

        [ProtoMember(1)]
        public List<StringPair> List { get; set; }
    }
}
