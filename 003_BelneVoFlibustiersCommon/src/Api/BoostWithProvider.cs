/*
 * A key for one boost kind from one provider. It pairs a BoostProviderId with a BoostKind and
 * defines value equality over both, so BoostValueWithProvider entries can be grouped or looked up
 * per source and kind. GetBoostProviderType sorts the key into hero add-ons and usual boosts by
 * the provider's kind number.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BoostWithProvider : IExtensible
    {
        private IExtension _extensionData;

        public BoostWithProvider()
        {
            // A new or freshly deserialized key holds this kind until BoostKind is assigned.
            BoostKind = BoostKind.BuildingSpeedPercent;
        }

        public BoostWithProvider(BoostProviderId providerId, BoostKind boostKind)
        {
            ProviderId = providerId;
            BoostKind = boostKind;
        }

        /// <summary>
        /// Kinds 3, 6 and 12 are the ones set by the talent constructor, the equipment-item
        /// constructor and GetActiveSetBoostProviderId. Every other kind counts as a usual boost,
        /// including 0 from a default-built provider. ProviderId must be non-null.
        /// </summary>
        public BoostTypeByProvider GetBoostProviderType()
        {
            switch (ProviderId.ProviderKind)
            {
                case (int)ProviderKind.HeroTalentProvider:
                case (int)ProviderKind.HeroEquipmentProvider:
                case (int)ProviderKind.SetProvider:
                    return BoostTypeByProvider.HeroAddon;
            }

            return BoostTypeByProvider.UsualBoost;
        }
        
        
        [ProtoMember(1, IsRequired = true)] public BoostProviderId ProviderId {get; set;}
        [ProtoMember(2, IsRequired = true)] public BoostKind BoostKind {get; set;}

        protected bool Equals(BoostWithProvider other)
        {
            return Equals(ProviderId, other.ProviderId) && BoostKind == other.BoostKind;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((BoostWithProvider) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null provider hashes as 0; multiplication binds tighter than ^, so this is
                // (providerHash * 397) ^ kind.
                return (ProviderId != null ? ProviderId.GetHashCode() : 0) * 397 ^ (int) BoostKind;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}", nameof(ProviderId), ProviderId, nameof(BoostKind), BoostKind);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
