/*
 * State of one city building cell: the required building with its level and its cell state, plus
 * an optional TimerId that is null when absent. ToString prints all three as name: value pairs,
 * and a missing timer shows as an empty value.
 */
using System;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CityCell : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public BuildingWithLevel Building { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public BuildingCellState State { get; set; }

        [ProtoMember(3)]
        public TimerId TimerId { get; set; }

        public override string ToString()
        {
            return String.Format("{0}: {1}, {2}: {3}, {4}: {5}", nameof(Building), Building, nameof(State), State, nameof(TimerId), TimerId);
        }
    }
}
