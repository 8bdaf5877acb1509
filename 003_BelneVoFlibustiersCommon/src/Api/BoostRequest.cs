/*
 * Two requests that apply an inventory item to a timer: a single application and one with a Count.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BoostRequest : IExtensible
    {
        [ProtoMember(1, IsRequired = true)] public TimerId TimerId { get; set; }

        [ProtoMember(2, IsRequired = true)] public string InventoryId { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [ProtoContract]
    public class BoostMultipleRequest : IExtensible
    {
        [ProtoMember(1, IsRequired = true)] public TimerId TimerId { get; set; }

        [ProtoMember(2, IsRequired = true)] public string InventoryId { get; set; }

        /// <summary>
        /// Tags 1 and 2 match BoostRequest, so a BoostRequest payload parses here with Count 0.
        /// This payload read as a BoostRequest keeps Count as an unknown extension field.
        /// </summary>
        [ProtoMember(3, IsRequired = true)] public uint Count { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
