/*
 * Asks for a generated name for the player, city or hero.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GetRandomNameDataRequest : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public ApplyNameChangesTo ApplyChangesTo { get; set; }

        [ProtoMember(2)]
        public NBoolean IsMale { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
