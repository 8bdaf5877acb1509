/*
 * Holds one inventory stack: a text item id and a count, plus an optional max value, delta, last
 * update and capacity. The optional fields live in nullables. Through the ShouldSerialize/Reset
 * pairs, protobuf-net writes only the fields that were set, so zero can be told apart from unset.
 * Kind, cropped id, number and rarity are not stored; they are parsed from Itemid through ItemId
 * on every read.
 */
using ProtoBuf;
using BelneVo.Flibustiers.Common.Annotations;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class InventoryItem : IExtensible
    {
        private IExtension _extensionData;
        private ulong? _maxValue;
        private double? _delta;
        private long? _lastUpdate;
        private ulong? _capacity;

        public InventoryItem()
        {
        }

        public InventoryItem(string itemid)
        {
            Itemid = itemid;
        }

        public InventoryItem(string itemid, ulong count)
        {
            Itemid = itemid;
            Count = count;
        }

        /// <summary>
        /// Copies only Itemid and Count; the optional fields of the copy stay unset.
        /// </summary>
        public InventoryItem(InventoryItem other)
        {
            Itemid = other.Itemid;
            Count = other.Count;
        }

        [ProtoMember(1, IsRequired = true)]
        public string Itemid { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Count { get; set; }

        /// <summary>
        /// Reading an unset value returns 0 while ShouldSerializeMaxValue stays false, so the field
        /// is left off the wire; ResetMaxValue returns it to that state.
        /// </summary>
        [ProtoMember(3)]
        public ulong MaxValue
        {
            get { return _maxValue.GetValueOrDefault(); }
            set { _maxValue = value; }
        }

        public bool ShouldSerializeMaxValue()
        {
            return _maxValue.HasValue;
        }

        public void ResetMaxValue()
        {
            _maxValue = null;
        }

        [ProtoMember(4)]
        public double Delta
        {
            get { return _delta.GetValueOrDefault(); }
            set { _delta = value; }
        }

        public bool ShouldSerializeDelta()
        {
            return _delta.HasValue;
        }

        public void ResetDelta()
        {
            _delta = null;
        }

        [ProtoMember(5)]
        public long LastUpdate
        {
            get { return _lastUpdate.GetValueOrDefault(); }
            set { _lastUpdate = value; }
        }

        public bool ShouldSerializeLastUpdate()
        {
            return _lastUpdate.HasValue;
        }

        public void ResetLastUpdate()
        {
            _lastUpdate = null;
        }

        [ProtoMember(6)]
        public ulong Capacity
        {
            get { return _capacity.GetValueOrDefault(); }
            set { _capacity = value; }
        }

        public bool ShouldSerializeCapacity()
        {
            return _capacity.HasValue;
        }

        public void ResetCapacity()
        {
            _capacity = null;
        }

        /// <summary>
        /// Each access builds a new ItemId, which throws ArgumentException when Itemid is null or
        /// empty; for "Wood_2K" Kind is Wood, CroppedId is "Wood" and Number is 2000.
        /// </summary>
        public ItemKind Kind { get { return new ItemId(Itemid).Kind; } }
        public string CroppedId { get { return new ItemId(Itemid).CroppedId; } }
        public ulong Number { get { return new ItemId(Itemid).Number; } }
        public ItemRarityKind Rarity { get { return (ItemRarityKind)Number; } }

        public bool IsEmpty()
        {
            return Count == 0;
        }

        /// <summary>
        /// Compares with MaxValue as read, so with no max set an empty stack (Count 0) counts as
        /// full.
        /// </summary>
        public bool IsFull()
        {
            return Count == MaxValue;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}", "Rarity", Rarity, "Itemid", Itemid, "Count", Count, "Delta", Delta, "LastUpdate", LastUpdate);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
