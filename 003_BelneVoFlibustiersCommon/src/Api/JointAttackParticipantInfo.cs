/*
 * Describes one participant in a joint attack: its march id, its army, the user it belongs to, and
 * optionally a hero.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class JointAttackParticipantInfo : ProtoBuf.IExtensible
    {

        [ProtoMember(1, IsRequired = true)]
        public MarchId ParticipantMarchId { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public ArmyState ParticipantArmy { get; set; }


        /// <summary>
        /// This is the only optional field here. A participant sent without a hero reads back with
        /// HeroInfo null.
        /// </summary>
        [ProtoMember(3)]
        public HeroInfo HeroInfo { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public UserId BelongsTo { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
