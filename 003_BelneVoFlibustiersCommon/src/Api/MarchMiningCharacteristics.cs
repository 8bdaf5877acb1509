/*
 * Stores a march's mining rate and carry limit, with a separate pair for gold, and derives how
 * long gathering takes. GetActualStats picks the pair that applies to a resource type, and
 * RequiredTime uses that pair.
 */
using System;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchMiningCharacteristics : IExtensible
    {
        private IExtension _extensionData;

        [ProtoMember(1, IsRequired = true)]
        public double MiningSpeed { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Capacity { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public double GoldMiningSpeed { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ulong GoldCapacity { get; set; }

        public SpeedCapacityPair GetActualStats(ResourceType type)
        {
            return new SpeedCapacityPair()
            {
                Capacity = (type == ResourceType.Gold) ? GoldCapacity : Capacity,
                MiningSpeed = (type == ResourceType.Gold) ? GoldMiningSpeed : MiningSpeed
            };
        }

        public TimeSpan RequiredTime(ulong resourceCapacity, ResourceType resourceType)
        {
            var stats = GetActualStats(resourceType);
            // Mines the smaller of the carry limit and what the spot holds, then rounds up to
            // whole seconds: capacity 1000, resource 100 and speed 3.0 give 100 / 3 = 33.3, so 34
            // seconds.
            return TimeSpan.FromSeconds((long)Math.Ceiling(Math.Min(stats.Capacity, resourceCapacity) / stats.MiningSpeed));
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }

    public class SpeedCapacityPair
    {
        public ulong Capacity;
        public double MiningSpeed;
    }
}
