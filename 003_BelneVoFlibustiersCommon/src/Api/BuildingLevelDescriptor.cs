/*
 * A protobuf game-data row for one level of a building. It has a required level, build time, gold
 * and weight, plus optional influence, XP, resource capacity, chest loot id, requirements and
 * boosts. Each optional scalar keeps a nullable backing field: its getter returns 0 (or "") when
 * unset, and protobuf-net, through the ShouldSerialize and Reset methods, writes the field only
 * once it has been assigned. The Requirements list also lets it serve as an IRequirementsProvider.
 */
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    using System.Collections.Generic;
    
    [ProtoContract]
    public class BuildingLevelDescriptor : IRequirementsProvider, IExtensible
    {
        private IExtension _extensionData;
        /// <summary>
        /// Null means not set; assigning 0 explicitly still makes ShouldSerializeInfluence true, so
        /// that 0 is written.
        /// </summary>
        private ulong? _influence;
        private ulong? _xp;
        private ulong? _resourceCapacity;
        private string _chestLootId;

        public BuildingLevelDescriptor()
        {
            // The lists start empty rather than null, so callers can iterate Requirements and
            // Boosts on a fresh instance.
            Requirements = new List<Requirement>();
            Boosts = new List<SimpleBoostValue>();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)] public int Level {get; set;}
        [ProtoMember(2, IsRequired = false)] public List<Requirement> Requirements {get; set;}

        [ProtoMember(3, IsRequired = false)] public ulong Influence
        {
            get { return _influence.GetValueOrDefault(); }
            set { _influence = value; }
        }

        public bool ShouldSerializeInfluence()
        {
            return _influence.HasValue;
        }

        /// <summary>
        /// Returns the field to unset: the getter reads 0 and the field is left out of the next
        /// serialization.
        /// </summary>
        public void ResetInfluence()
        {
            _influence = null;
        }

        [ProtoMember(4, IsRequired = false)] public ulong XP
        {
            get { return _xp.GetValueOrDefault(); }
            set { _xp = value; }
        }

        public bool ShouldSerializeXP()
        {
            return _xp.HasValue;
        }

        public void ResetXP()
        {
            _xp = null;
        }

        [ProtoMember(6, IsRequired = false)] public ulong ResourceCapacity
        {
            get { return _resourceCapacity.GetValueOrDefault(); }
            set { _resourceCapacity = value; }
        }

        public bool ShouldSerializeResourceCapacity()
        {
            return _resourceCapacity.HasValue;
        }

        public void ResetResourceCapacity()
        {
            _resourceCapacity = null;
        }

        [ProtoMember(7, IsRequired = true)] public ulong TimeInSecs {get; set;}
        [ProtoMember(8, IsRequired = true)] public ulong Gold {get; set;}
        [ProtoMember(9, IsRequired = true)] public ulong ComplexityWeight {get; set;}

        /// <summary>
        /// Null reads as "" and is omitted from output, while an explicitly assigned "" is written.
        /// </summary>
        [ProtoMember(10, IsRequired = false)] [DefaultValue("")] public string ChestLootId
        {
            get { return _chestLootId ?? ""; }
            set { _chestLootId = value; }
        }

        public bool ShouldSerializeChestLootId()
        {
            return _chestLootId != null;
        }

        public void ResetChestLootId()
        {
            _chestLootId = null;
        }

        /// <summary>
        /// The boost amounts this level supplies, one SimpleBoostValue per entry.
        /// </summary>
        [ProtoMember(11, IsRequired = false)]
        public List<SimpleBoostValue> Boosts { get; set; }
    }
}
