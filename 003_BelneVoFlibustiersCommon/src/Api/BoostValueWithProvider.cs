/*
 * Protobuf value holders for boosts. SimpleBoostValue pairs a kind with an amount.
 * BoostValueWithProvider ties an amount to a BoostWithProvider key, so a total can be traced back
 * to its source. ExtendedBoostList sums the latter per kind, and EquipmentItem builds lists of the
 * former.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SimpleBoostValue : IExtensible
    {
        private IExtension _extensionData;

        public SimpleBoostValue()
        {
            // A new or freshly deserialized instance keeps this kind until Kind is assigned.
            Kind = BoostKind.BuildingSpeedPercent;
        }
        
        [ProtoMember(1, IsRequired = true)] public BoostKind Kind {get; set;}
        [ProtoMember(2, IsRequired = true)] public ulong Value {get; set;}
        
        public override string ToString()
        {
            // Kinds whose enum name ends in "Percent" print with a % sign after integer division
            // by 10, which drops the remainder: 155 prints as "15%". Other kinds print the raw
            // Value.
            if (!Kind.ToString().EndsWith("Percent"))
                return Value.ToString();
            else
                return string.Format("{0}%", Value / 10);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
    
    
    [ProtoContract]
    public class BoostValueWithProvider : IExtensible
    {
        private IExtension _extensionData;

        public BoostValueWithProvider()
        {
        }

        public BoostValueWithProvider(BoostWithProvider bwp, ulong value)
        {
            BoostWithProvider = bwp;
            Value = value;
        }
        
        [ProtoMember(1, IsRequired = true)] public BoostWithProvider BoostWithProvider {get; set;}
        [ProtoMember(2, IsRequired = true)] public ulong Value {get; set;}

        public override string ToString()
        {
            // The key is formatted with its own ToString, which shows the provider kind and the
            // boost kind.
            return string.Format("{0}: {1}, {2}: {3}", nameof(BoostWithProvider), BoostWithProvider, nameof(Value), Value);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
