/*
 * Game data of one level of a research: its price in gold and time, what it requires and the
 * boosts it gives.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ResearchLevelDescriptor : IRequirementsProvider, IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int Level { get; set; }

        [ProtoMember(2)]
        public List<Requirement> Requirements { get; set; } = new List<Requirement>();

        [ProtoMember(3, IsRequired = true)]
        public ulong TimeInSecs { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ulong Gold { get; set; }

        [ProtoMember(5)]
        public List<SimpleBoostValue> Boosts { get; set; } = new List<SimpleBoostValue>();

        [ProtoMember(6)]
        public ulong Influence { get; set; }

        [ProtoMember(7)]
        public ulong XP { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
