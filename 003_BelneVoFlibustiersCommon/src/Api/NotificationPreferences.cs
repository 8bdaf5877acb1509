/*
 * Notification settings: whether to send at night plus two int level values, all required on the
 * wire. GetDefault returns a new object on each call, with night sending off, SendLevels 2 and
 * CategoryLevels 0, so a caller can change it without affecting others.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class NotificationPreferences : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public static NotificationPreferences GetDefault()
        {
            return new NotificationPreferences
            {
                SendAtNight = false,
                SendLevels = 2,
                CategoryLevels = 0,
            };
        }

        [ProtoMember(1, IsRequired = true)]
        public bool SendAtNight { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int SendLevels { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int CategoryLevels { get; set; }
    }
}
