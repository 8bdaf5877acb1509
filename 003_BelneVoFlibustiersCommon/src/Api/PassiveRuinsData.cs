/*
 * State of a passive ruin: a state code, two long timestamps or counters, the remaining resources,
 * the last army state and a flag. The extension class converts it to and from CompressedRuinsData.
 * Only PassiveRuinState, LastArmyRefresh and DeclineStartedAt take part in that conversion, so the
 * other members do not survive a round trip.
 */
using ProtoBuf;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class PassiveRuinsData : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public PassiveRuinsData()
        {
        }

        /// <summary>
        /// Tag 5 is declared first here, but tags, not declaration order, fix the wire layout.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public int PassiveRuinState { get; set; }

        [ProtoMember(1, IsRequired = true)]
        public long LastArmyRefresh { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long DeclineStartedAt { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public LazyLootBag RemainingResources { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ArmyState LastArmyState { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public bool NonPlayerCityRuins { get; set; }
    }

    public static class PassiveRuinsDataEx
    {     
        /// <summary>
        /// As an extension method this can be called on a null reference, and a null input gives a
        /// null result.
        /// </summary>
        public static CompressedRuinsData Compress(this PassiveRuinsData self)
        {
            if (self == null)
            {
                return null;
            }
           
            // Only the three scalar fields are copied. RemainingResources, LastArmyState and
            // NonPlayerCityRuins are not part of the compressed form.
            return new CompressedRuinsData
                       {DeclineStartedAt = self.DeclineStartedAt, LastArmyRefresh = self.LastArmyRefresh, PassiveRuinState = self.PassiveRuinState};
        }

        public static PassiveRuinsData Decompress(this CompressedRuinsData self)
        {
            if (self == null)
            {
                return null;
            }
            // The rebuilt object has RemainingResources and LastArmyState null and
            // NonPlayerCityRuins false.
            return new PassiveRuinsData
                       {DeclineStartedAt = self.DeclineStartedAt, LastArmyRefresh = self.LastArmyRefresh, PassiveRuinState = self.PassiveRuinState};
        }
    }
}
