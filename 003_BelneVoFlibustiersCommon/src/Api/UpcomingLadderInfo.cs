/*
 * Describes one league of a ladder as shown to a player. LadderLeagueInfo holds the parent ladder,
 * league type, time kind, UTC start and end ticks, rewards and tasks. MyLadderLeagueInfo wraps it
 * with whether the caller takes part and the caller's points.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LadderLeagueInfo : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LadderLeagueInfo()
        {
            Rewards = new List<LadderRewardInfo>();
            Tasks = new List<LadderTaskInfo>();
        }

        [ProtoMember(1, IsRequired = true)]
        public LadderId ParentLadderId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int TypeOfTheLeague { get; set; }

        /// <summary>
        /// This TimeKind is an int, unlike the LadderTimeKind enum in LadderInfoCropped, so no enum
        /// default applies: a new instance sends 0.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public int TimeKind { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public long UTCStartTicks { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public long UTCEndTicks { get; set; }

        [ProtoMember(7)]
        public List<LadderRewardInfo> Rewards { get; set; }

        [ProtoMember(8)]
        public List<LadderTaskInfo> Tasks { get; set; }
    }

    [ProtoContract]
    public class MyLadderLeagueInfo : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public LadderLeagueInfo LadderInfo { get; set; }

        /// <summary>
        /// IsParticipating is required, so false is still written; MyPoints is likewise sent even
        /// when it is 0.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public bool IsParticipating { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ulong MyPoints { get; set; }
    }
}
