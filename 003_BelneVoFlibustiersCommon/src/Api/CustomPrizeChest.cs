/*
 * Describes prize chests. Each chest has an integer kind, a loot bag of contents, and optionally
 * registration bonus data and a unique id. A list message carries a collection of chests, and a
 * notification carries an id together with a chest's complete new state. Descriptor messages pair
 * an integer platform kind with a loot id string. All types are protobuf-net messages identified
 * by their member numbers, and each keeps unknown fields for round trips.
 */
namespace BelneVo.Flibustiers.Common.Api {
    using System.Collections.Generic;
    using ProtoBuf;

    [global::ProtoBuf.ProtoContractAttribute()]
    public class CustomPrizeChest : global::ProtoBuf.IExtensible {
        public CustomPrizeChest() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int CustomPrizeChestKind { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public LootBag Contents { get; set; }

        /// <summary>
        /// The optional reference members here have no ShouldSerialize methods. protobuf-net omits
        /// them while they are null, so a chest without registration data or a Uid leaves them null
        /// after decoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false)]
        public RegistrationBonusData RegistrationData { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false)]
        public ProtoGuid Uid { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    [global::ProtoBuf.ProtoContractAttribute()]
    public class UserCustomPrizesList : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Starts empty so prizes can be added directly; decoding appends to this list and an empty
        /// list writes nothing.
        /// </summary>
        public UserCustomPrizesList() {
            this.Prizes = new List<CustomPrizeChest>();
        }
        [global::ProtoBuf.ProtoMember(1)]
        public List<CustomPrizeChest> Prizes { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    [global::ProtoBuf.ProtoContractAttribute()]
    public class RegistrationBonusData : global::ProtoBuf.IExtensible {
        public RegistrationBonusData() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int DevicePlatform { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    /// <summary>
    /// NewState holds a complete CustomPrizeChest, not a set of changes. Id is a separate field
    /// from NewState.Uid, and nothing here checks that the two match.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class CustomPrizeChestStateChangedNotification : global::ProtoBuf.IExtensible {
        public CustomPrizeChestStateChangedNotification() {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ProtoGuid Id { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public CustomPrizeChest NewState { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }

    }

    /// <summary>
    /// Links an integer platform kind to a loot identifier string. Both are required and so always
    /// written, even when 0 or empty.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class CustomPrizeChestDescriptor : global::ProtoBuf.IExtensible {
        public CustomPrizeChestDescriptor() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int PlatformKind { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public string LootId { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    /// <summary>
    /// Unkeyed list, so duplicate PlatformKind values are not prevented here.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class CustomPrizeChestDescriptorList : global::ProtoBuf.IExtensible {
        public CustomPrizeChestDescriptorList() {
            this.List = new List<CustomPrizeChestDescriptor>();
        }
        [global::ProtoBuf.ProtoMember(1)]
        public List<CustomPrizeChestDescriptor> List { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }
}
