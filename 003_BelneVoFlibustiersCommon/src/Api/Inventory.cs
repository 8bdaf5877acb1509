/*
 * Describes, as protobuf-net contracts, one map cell's state and three gem operations on an
 * equipment slot. Each class stores fields it doesn't know in its extension object, so a message
 * that is read and then written again keeps them. The gem requests mark every member IsRequired,
 * so each member is written even at its default, for example a GemSlot of 0.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class KingdomCellInfo : IExtensible
    {
        /// <summary>
        /// Holds fields whose tags this class doesn't declare; protobuf-net fills and reads it
        /// through the explicit interface method below.
        /// </summary>
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public KingdomCellInfo()
        {
            // Starts Loot as an empty list, so a cell with no loot reads as an empty list, never
            // null, and decoded items are appended to it.
            Loot = new List<ItemBag>();
        }
        [ProtoMember(1)]
        public UserInfoCropped CityOwnerInfo { get; set; }
        [ProtoMember(2)]
        public ResourceState ResourceStorage { get; set; } // Total resources in storage, NOT production rate

        [ProtoMember(3)]
        public List<ItemBag> Loot { get; set; }

        /// <summary>
        /// Tag 5 is declared before tag 4, but the wire uses the numbers and not the declaration
        /// order, so moving these properties is harmless while renumbering them breaks existing
        /// readers.
        /// </summary>
        [ProtoMember(5)]
        public SustainedAttackStreak CurrentStreak { get; set; }

        [ProtoMember(4)]
        public UserInfoCropped MarchOwnerInfo { get; set; }

        [ProtoMember(6)]
        public PassiveRuinsCellInfo RuinsCellInfo { get; set; }
    }

    [ProtoContract]
    public class EmbedGemRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public EquipmentItemUid EquipmentItemUid { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public GemId GemId { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public int GemSlot { get; set; }
    }
    [ProtoContract]
    public class ExtractGemRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public EquipmentItemUid EquipmentItemUid { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public InventoryItemId ExtractItemId { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public int GemSlot { get; set; }
    }
    [ProtoContract]
    public class DestroyGemRequest : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public EquipmentItemUid EquipmentItemUid { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public int GemSlot { get; set; }
    }
}
