/*
 * A protobuf game-data row describing one combat unit type. It holds training time and gold cost,
 * combat stats, upkeep, speed, capacity, mining rates, influence, XP and a requirement weight, all
 * required, plus an optional Size and a requirements list. Size uses a nullable backing field: its
 * getter reads 0 when unset, and protobuf-net, through ShouldSerializeSize and ResetSize, writes
 * it only after it has been assigned, even if assigned 0. Requirements starts as an empty list, so
 * the IRequirementsProvider view is never null on a new instance.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CombatUnitDescriptor : IRequirementsProvider, IExtensible
    {
        private IExtension _extensionData;
        private ulong? _size;

        public CombatUnitDescriptor()
        {
            Requirements = new List<Requirement>();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        /// <summary>
        /// Required members are always written, including zero values.
        /// </summary>
        [ProtoMember(1, IsRequired = true)] public CombatUnitType UnitType {get; set;}
        [ProtoMember(2, IsRequired = false)] public List<Requirement> Requirements {get; set;}
        [ProtoMember(3, IsRequired = true)] public ulong TimeInSecs {get; set;}
        [ProtoMember(5, IsRequired = true)] public ulong Gold {get; set;}
        [ProtoMember(6, IsRequired = true)] public ulong Health {get; set;}
        [ProtoMember(7, IsRequired = true)] public ulong Attack {get; set;}
        [ProtoMember(8, IsRequired = true)] public ulong Defence {get; set;}
        [ProtoMember(9, IsRequired = true)] public ulong Upkeep {get; set;}
        [ProtoMember(10, IsRequired = true)] public ulong Speed {get; set;}
        [ProtoMember(11, IsRequired = true)] public ulong Capacity {get; set;}
        [ProtoMember(12, IsRequired = true)] public ulong MiningSpeed {get; set;}
        [ProtoMember(13, IsRequired = true)] public ulong GoldMiningSpeed {get; set;}
        [ProtoMember(14, IsRequired = true)] public ulong Influence {get; set;}
        [ProtoMember(15, IsRequired = true)] public ulong XP {get; set;}
        [ProtoMember(16, IsRequired = true)] public ulong UnitRequirementWeight { get; set; }

        [ProtoMember(17, IsRequired = false)] public ulong Size
        {
            get { return _size.GetValueOrDefault(); }
            set { _size = value; }
        }

        public bool ShouldSerializeSize()
        {
            return _size.HasValue;
        }

        /// <summary>
        /// Clears Size back to unset, so it reads 0 and is omitted again.
        /// </summary>
        public void ResetSize()
        {
            _size = null;
        }
    }
}
