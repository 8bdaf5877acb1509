/*
 * Describes one hero level. It pairs per-level values with running totals for XP, main skill
 * points and invader skill points, and adds influence and gold figures. Every field is required
 * and always written.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HeroLevelDescriptor : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int Level { get; set; }

        /// <summary>
        /// XP and TotalXP are independent fields; nothing here derives one from the other, so the
        /// sender must keep them consistent. The same holds for each skill-point pair.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public long XP { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public long TotalXP { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int MainSkillPoints { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public int TotalMainSkillPoints { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public int InvaderSkillPoints { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public int TotalInvaderSkillPoints { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public long Influence { get; set; }

        [ProtoMember(9, IsRequired = true)]
        public long Gold { get; set; }
    }
}
