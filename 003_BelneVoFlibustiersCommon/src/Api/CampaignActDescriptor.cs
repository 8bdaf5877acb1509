/*
 * Game data of one campaign act: its kind, the building or research it is about, where to build and the buttons it unlocks.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CampaignActDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public int ActKind { get; set; }

        [ProtoMember(2)]
        public BuildingWithLevel Building { get; set; }

        [ProtoMember(3)]
        public ResearchWithLevel Research { get; set; }

        [ProtoMember(4)]
        public List<int> BuildingPlaces { get; set; } = new List<int>();

        [ProtoMember(5)]
        public List<string> UnlockButtons { get; set; } = new List<string>();

        [ProtoMember(6)]
        public bool TutorialEnabled { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
