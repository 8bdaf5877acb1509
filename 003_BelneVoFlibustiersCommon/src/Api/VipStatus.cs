/*
 * The player's VIP level and the timer while VIP is active.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class VipStatus : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public uint VipLevel { get; set; }

        [ProtoMember(2)]
        public TimerInfo VipTimer { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
