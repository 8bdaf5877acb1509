/*
 * A booster card in effect: which booster and the timer that ends it.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ActiveBoosterCardData : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string BoosterId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public TimerId TimerId { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
