/*
 * The player's city name changed.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CityNameChangedNotification : IExtensible
    {
        /// <summary>
        /// Carries only the new name; the old one is not sent, so a receiver that needs it must
        /// keep its own copy.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string NewName { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
