/*
 * Wraps a list of inventory items as a single protobuf message.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class InventoryItems : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public InventoryItems() {
            // Created here so receivers see an empty list, not null, when no items are sent.
            Items = new List<InventoryItem>();
        }

        [ProtoMember(1)]
        public List<InventoryItem> Items { get; set; }
    }
}
