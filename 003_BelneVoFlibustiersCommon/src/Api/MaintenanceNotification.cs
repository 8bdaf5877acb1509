/*
 * Carries a maintenance start time as a long and a notification type as an int. protobuf-net
 * always writes both, even when they are zero.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MaintenanceNotification : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public long MaintenanceStartTimeTicks { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public int NotificationType { get; set; }
            
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
