/*
 * Asks for kingdom chat messages of a language, older than the given time when set.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class KingdomChatRequest : IExtensible
    {
        [ProtoMember(1)]
        public string Language { get; set; }

        [ProtoMember(2)]
        public long BeforeTicks { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
