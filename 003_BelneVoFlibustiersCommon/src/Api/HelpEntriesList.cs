/*
 * Wraps every help entry in one message so the full help set travels together.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HelpEntriesList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public HelpEntriesList() {
            // Created here so an empty message reads back as an empty list rather than null.
            Items = new List<HelpEntry>();
        }

        [ProtoMember(1)]
        public List<HelpEntry> Items { get; set; }
    }
}
