/*
 * Carries the full serialized state of one troop march: kind, timer, route endpoints and target,
 * progress snapshot, speed, hero, living and dead troops, collected loot, joint attack links and
 * hospital data. Position is stored as a value together with the tick count at which it was taken.
 * Optional scalar fields use nullable backing with ShouldSerialize/Reset pairs, so unset values
 * are left off the wire and read back as defaults.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchDescriptor : IExtensible
    {
        private IExtension _extensionData;
        private int? _amountOfHits;
        private MarchCollectedLootFrom? _collectedLootFrom;

        public MarchDescriptor()
        {
            // Starts with an empty participant list, so a freshly built march, or one read without
            // tag 14, has an empty list rather than null.
            JointAttackParticipants = new List<JointAttackParticipantInfo>();
        }

        [ProtoMember(1, IsRequired = true)]
        public int MarchKind { get; set; }

        [ProtoMember(2)]
        public TimerId TimerId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public KingdomLocation Source { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public KingdomLocation Destination { get; set; }

        [ProtoMember(5)]
        public UserId DestinationUserId { get; set; }

        /// <summary>
        /// Tag numbers are each field's identity on the wire and 17 sits here out of order, so tags
        /// must stay as written when fields are moved.
        /// </summary>
        [ProtoMember(17)]
        public MarchTargetId TargetId { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public double LastUpdatePosition { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public long LastUpdateTicks { get; set; }

        [ProtoMember(8, IsRequired = true)]
        public SpeedContainer OriginalSpeedCharacteristics { get; set; }

        [ProtoMember(9, IsRequired = true)]
        public HeroInfo HeroDescriptor { get; set; }

        [ProtoMember(10, IsRequired = true)]
        public ArmyState AliveArmy { get; set; }

        [ProtoMember(11, IsRequired = true)]
        public ArmyState DeadArmy { get; set; }

        [ProtoMember(12, IsRequired = true)]
        public LootBag MarchLootBag { get; set; }

        [ProtoMember(13)]
        public int AmountOfHits
        {
            // Unset reads as 0 and is left off the wire; ResetAmountOfHits returns it to that
            // state.
            get { return _amountOfHits.GetValueOrDefault(); }
            set { _amountOfHits = value; }
        }

        public bool ShouldSerializeAmountOfHits()
        {
            return _amountOfHits.HasValue;
        }

        public void ResetAmountOfHits()
        {
            _amountOfHits = null;
        }

        [ProtoMember(14)]
        public List<JointAttackParticipantInfo> JointAttackParticipants { get; set; }

        [ProtoMember(15)]
        public MarchId JointAttackToParticipateIn { get; set; }

        [ProtoMember(16)]
        [DefaultValue(MarchCollectedLootFrom.City)]
        public MarchCollectedLootFrom CollectedLootFrom
        {
            // Unset reads as City, the same value named by DefaultValue.
            get { return _collectedLootFrom ?? MarchCollectedLootFrom.City; }
            set { _collectedLootFrom = value; }
        }

        public bool ShouldSerializeCollectedLootFrom()
        {
            return _collectedLootFrom.HasValue;
        }

        public void ResetCollectedLootFrom()
        {
            _collectedLootFrom = null;
        }

        [ProtoMember(18)]
        public HospitalV2Data HospitalV2Data { get; set; }

        [ProtoMember(19)]
        public AllianceId AssociatedAllianceId { get; set; }

        public ulong GetOriginalMovingTime()
        {
            // Asks the speed container for the travel time of this route and truncates it to whole
            // seconds with the cast; OriginalSpeedCharacteristics, Source and Destination must be
            // set.
            return (ulong)OriginalSpeedCharacteristics.TimeRequired(Source, Destination).TotalSeconds;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
