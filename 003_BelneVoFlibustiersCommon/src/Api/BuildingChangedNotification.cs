/*
 * Reports a change to one city building: the new CityCell contents, the cell it sits in and the
 * BuildAction applied. All three members are required on the wire, and ToString lists them as
 * name: value pairs.
 */
using System;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BuildingChangedNotification : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public CityCell Building { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public CityCellId CellId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public BuildAction Action { get; set; }

        public override string ToString()
        {
            return String.Format("{0}: {1}, {2}: {3}, {4}: {5}", nameof(Building), Building, nameof(CellId), CellId, nameof(Action), Action);
        }
    }
}
