/*
 * Groups ladder messages. LadderRankingInfo returns one league's participant rows with the
 * caller's own standing, MyLadderPointsChangedNotification names a ladder whose points changed,
 * and CurrentLadders lists cropped ladder summaries. Three Cheaty messages register a ladder from
 * a descriptor, move a ladder to its next state, and set an alliance hall state. Lists are created
 * in constructors, so they start empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LadderRankingInfo : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LadderRankingInfo()
        {
            Participants = new List<LadderParticipantInfo>();
        }

        [ProtoMember(1, IsRequired = true)]
        public int LeagueType { get; set; }

        /// <summary>
        /// MyLadderInfo is optional, so a ranking can arrive with participants only and
        /// MyLadderInfo null.
        /// </summary>
        [ProtoMember(2)]
        public MyLadderInfo MyLadderInfo { get; set; }

        [ProtoMember(4)]
        public List<LadderParticipantInfo> Participants { get; set; }
    }

    [ProtoContract]
    public class MyLadderPointsChangedNotification : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Carries only the ladder id; the new points value is not part of this message.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public LadderId LadderId { get; set; }
    }

    [ProtoContract]
    public class CurrentLadders : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public CurrentLadders()
        {
            LaddersInfoCropped = new List<LadderInfoCropped>();
        }

        [ProtoMember(1)]
        public List<LadderInfoCropped> LaddersInfoCropped { get; set; }
    }

    [ProtoContract]
    public class CheatyRegisterUpcomingLadderMsg : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// LadderId is typed LadderDescriptorId here, unlike the LadderId-typed fields in the other
        /// messages.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public LadderDescriptorId LadderId { get; set; }

        /// <summary>
        /// The start, finish and removal ticks are all required; this class does not check that
        /// they are in order.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public long UTCStartTicks { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public long UTCFinishTicks { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public long UTCRemoveTicks { get; set; }
    }

    [ProtoContract]
    public class CheatyTransferLadderToNextStateMsg : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public LadderId LadderId { get; set; }
    }

    [ProtoContract]
    public class CheatySetAllianceHallEventStateMsg : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public CheatySetAllianceHallEventStateMsg()
        {
            // ShieldsUp is what is sent if State is never set, and what a reader keeps when field
            // 1 is absent.
            State = AllianceHallState.ShieldsUp;        
        }
        [ProtoMember(1, IsRequired = true)]
        public AllianceHallState State { get; set; }
    }
}
