/*
 * Defines how a ladder is configured. A LadderDescriptor holds its duration, average league
 * population, entry ranges, ladder-wide tasks and one LadderLeagueDescriptor per league. Each
 * league descriptor in turn lists point-threshold rewards, gold rewards by place and its own
 * tasks. LadderLeagueInfo also uses the reward and task records. Every collection is created in
 * the constructor, so objects start with empty lists rather than null, and the two List wrappers
 * send many descriptors as one message.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LadderRewardInfo : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Null means no action type: the getter returns 0 and field 3 is not sent.
        /// </summary>
        private int? allianceActionType;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// ReachPoints is required and Reward is optional, so a threshold can travel without a loot
        /// bag. Reward then stays null on the receiver.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ulong ReachPoints { get; set; }

        [ProtoMember(2)]
        public LootBag Reward { get; set; }

        [ProtoMember(3, IsRequired = false)]
        public int AllianceActionType
        {
            get { return allianceActionType.GetValueOrDefault(); }
            set { allianceActionType = value; }
        }

        public bool ShouldSerializeAllianceActionType()
        {
            return allianceActionType.HasValue;
        }

        public void ResetAllianceActionType()
        {
            allianceActionType = null;
        }
    }

    [ProtoContract]
    public class LadderGoldReward : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Both values are required ints, so a gold amount of 0 or a place of 0 is still written.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int GoldAmount { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int ForPlace { get; set; }
    }

    [ProtoContract]
    public class LadderTaskInfo: IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// TaskType and LadderGoalKind are plain ints rather than enums, so any value passes
        /// through unchanged.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int TaskType { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong AwardedPoints { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int LadderGoalKind { get; set; }
    }

    [ProtoContract]
    public class LadderLeagueDescriptor : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LadderLeagueDescriptor()
        {
            // Decoded items are appended to these lists, and an empty list writes no field, so "no
            // rewards" or "no tasks" arrives as an empty list.
            LadderRewards = new List<LadderRewardInfo>();
            GoldRewards = new List<LadderGoldReward>();
            LadderTasks = new List<LadderTaskInfo>();
        }

        [ProtoMember(1, IsRequired = true)]
        public LadderLeagueDescriptorId LadderLeagueDescriptorId { get; set; }

        [ProtoMember(2)]
        public List<LadderRewardInfo> LadderRewards { get; set; }

        [ProtoMember(3)]
        public List<LadderGoldReward> GoldRewards { get; set; }

        [ProtoMember(4)]
        public List<LadderTaskInfo> LadderTasks { get; set; }
    }

    [ProtoContract]
    public class LadderDescriptor : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LadderDescriptor()
        {
            Leagues = new List<LadderLeagueDescriptor>();
            // These ladder-wide tasks sit beside the LadderTasks of each entry in Leagues. Both
            // levels are carried separately and this class does not merge them.
            LadderTasks = new List<LadderTaskInfo>();
            ParticipantsToLeagueRanges = new List<LeagueRequirementInfo>();
        }

        [ProtoMember(1, IsRequired = true)]
        public LadderDescriptorId LadderDescriptorId { get; set; }

        [ProtoMember(2)]
        public List<LadderLeagueDescriptor> Leagues { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public long Duration { get; set; }

        [ProtoMember(4)]
        public List<LadderTaskInfo> LadderTasks { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public int AverageLeaguePopulation { get; set; }

        /// <summary>
        /// Holds the same LeagueRequirementInfo records that LeagueRequirementInfosList sends, here
        /// carried inline with the descriptor.
        /// </summary>
        [ProtoMember(6)]
        public List<LeagueRequirementInfo> ParticipantsToLeagueRanges { get; set; }
    }

    [ProtoContract]
    public class LadderLeagueDescriptorList : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LadderLeagueDescriptorList()
        {
            List = new List<LadderLeagueDescriptor>();
        }

        [ProtoMember(1)]
        public List<LadderLeagueDescriptor> List { get; set; }
    }

    [ProtoContract]
    public class LadderDescriptorList : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LadderDescriptorList()
        {
            // Wraps a set of ladder descriptors so they travel as one message.
            List = new List<LadderDescriptor>();
        }

        [ProtoMember(1)]
        public List<LadderDescriptor> List { get; set; }
    }
}
