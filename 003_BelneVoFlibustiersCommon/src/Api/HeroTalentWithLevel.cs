/*
 * Describes a hero's talents as a list of pairs, each joining a talent id string with its level.
 * HeroTalents wraps the list so that it can sit as one field in other messages, such as
 * UserFullState tag 18.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HeroTalentWithLevel : IExtensible
    {
        /// <summary>
        /// A plain string, not the TalentId wrapper message.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string TalentId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Level { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }

    [ProtoContract]
    public class HeroTalents : IExtensible
    {
        [ProtoMember(1)]
        public List<HeroTalentWithLevel> Talents { get; set; } = new List<HeroTalentWithLevel>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
