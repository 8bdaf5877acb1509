/*
 * Describes one hero talent for serialization: its id, icon, level cap, unlock requirements, the
 * boosts it grants and where it sits in the talent tree view (group, tier, index in tier,
 * connection type). Gold and TimeInSecs always report zero. Unknown protobuf fields are kept
 * through the extension object.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HeroTalentDescriptor : IRequirementsProvider, IExtensible
    {
        private IExtension _extensionData;

        /// <summary>
        /// Lists start empty and VisualGroup starts as Main, so a talent built in code, or read
        /// from data lacking tags 4 and 5, still has usable values.
        /// </summary>
        public HeroTalentDescriptor()
        {
            Requirements = new List<Requirement>();
            Boosts = new List<SimpleBoostValue>();
            VisualGroup = HeroTalentVisualGroup.Main;
        }

        [ProtoMember(1, IsRequired = true)]
        public string TalentId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Icon { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int MaxLevel { get; set; }

        [ProtoMember(4)]
        public List<Requirement> Requirements { get; set; }

        [ProtoMember(5)]
        public List<SimpleBoostValue> Boosts { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public HeroTalentVisualGroup VisualGroup { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public int VisualTier { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public int IndexInTier { get; set; }

        [ProtoMember(9, IsRequired = true)]
        public int InConnectionType { get; set; }

        public ulong Gold { get { return 0; } }
        public ulong TimeInSecs { get { return 0; } }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
