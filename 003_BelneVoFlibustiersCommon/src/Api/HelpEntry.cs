/*
 * Describes one help item: its name, the name of its parent, an icon, lists of link and image
 * strings, and whether it is an article.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HelpEntry : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public HelpEntry() {
            // Both lists start empty, so readers can iterate them without null checks.
            // protobuf-net adds the received strings to these same instances.
            Links = new List<string>();
            Images = new List<string>();
        }

        [ProtoMember(1, IsRequired = true)]
        public string Item { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Parent { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string Icon { get; set; }

        [ProtoMember(4)]
        public List<string> Links { get; set; }

        [ProtoMember(5)]
        public List<string> Images { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public bool IsArticle { get; set; }
    }
}
