/*
 * A list of boost amounts, each tagged with its provider and kind, exposed through
 * ISimpleBoostsBag as a total per kind.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.Api
{

    [ProtoContract]
    public class ExtendedBoostList : ISimpleBoostsBag, IExtensible
    {
        private IExtension _extensionData;

        public ExtendedBoostList()
        {
            Boosts = new List<BoostValueWithProvider>();
        }

        /// <summary>
        /// Sums every entry whose key has the requested kind, whatever the provider: A=5 from a
        /// building and A=7 from research give 12. Returns 0 for an empty list or a kind not
        /// present; each entry's BoostWithProvider must be non-null.
        /// </summary>
        public ulong GetCurrentValue(BoostKind boostKind)
        {
            ulong value = 0;
            foreach (var boostValueWithProvider in Boosts.Where(x=>x.BoostWithProvider.BoostKind == boostKind))
            {
                value += boostValueWithProvider.Value;
            }
            return value;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        [ProtoMember(1)] public List<BoostValueWithProvider> Boosts {get; set;}
    }
}
