/*
 * How each part of the player's army changed.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserArmyStateDelta : IExtensible
    {
        /// <summary>
        /// Each ArmyDelta member is optional and has no initializer, so a part the sender leaves
        /// out arrives as null and readers must check before use.
        /// </summary>
        [ProtoMember(1)]
        public ArmyDelta CityDelta { get; set; }

        [ProtoMember(2)]
        public ArmyDelta OutOfCityDelta { get; set; }

        [ProtoMember(3)]
        public ArmyDelta TrainQueueDelta { get; set; }

        [ProtoMember(4)]
        public ArmyDelta BeastsTrainQueueDelta { get; set; }

        [ProtoMember(5)]
        public ArmyDelta WoundedDelta { get; set; }

        [ProtoMember(6)]
        public ArmyDelta DeadDelta { get; set; }

        /// <summary>
        /// Unlike the ArmyDelta members, this starts as an empty list, so a delta that touches no
        /// healing queue still gives an empty list, not null.
        /// </summary>
        [ProtoMember(7)]
        public List<HealingQueueDelta> HealingQueuesDeltas { get; set; } = new List<HealingQueueDelta>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
