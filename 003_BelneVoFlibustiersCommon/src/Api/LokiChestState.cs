/*
 * The scout chest: whether it can be claimed, else the timer until it opens.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LokiChestState : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public bool CanClaim { get; set; }

        [ProtoMember(2)]
        public TimerInfo OpenTimer { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
