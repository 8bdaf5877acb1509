/*
 * A notification with no fields of its own; since every instance carries the same content,
 * EmptyInstance can be sent instead of allocating a new one.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CalendarStateUpdatedNotification : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public static readonly CalendarStateUpdatedNotification EmptyInstance = new CalendarStateUpdatedNotification();
    }
}
