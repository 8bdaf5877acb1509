/*
 * The compensations waiting for the player.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CompensationsData : IExtensible
    {
        /// <summary>
        /// Each waiting compensation reuses the AddCompensationNotification message, so the list
        /// and single notifications share one shape; starts empty, not null.
        /// </summary>
        [ProtoMember(1)]
        public List<AddCompensationNotification> CompensationList { get; set; } = new List<AddCompensationNotification>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
