/*
 * Carries per-league entry limits. Each LeagueRequirementInfo pairs a league type and participant
 * kind with required and maximum influence and castle-level values, and LeagueRequirementInfosList
 * sends a set of them together.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LeagueRequirementInfo : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int LeagueType { get; set; }

        /// <summary>
        /// Declared between tags 1 and 2 but numbered 3. Wire tags, not declaration order, define
        /// the format, so these numbers must stay fixed for peers to agree.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public int ParticipantKind { get; set; }

        /// <summary>
        /// Every member is required, so a limit of 0 is written explicitly rather than left out.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public ulong RequiredInfluence { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ulong MaximumInfluence { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public int RequiredCastleLevel { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public int MaximumCastleLevel { get; set; }
    }

    [ProtoContract]
    public class LeagueRequirementInfosList : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LeagueRequirementInfosList()
        {
            List = new List<LeagueRequirementInfo>();
        }

        [ProtoMember(1)]
        public List<LeagueRequirementInfo> List { get; set; }
    }
}
