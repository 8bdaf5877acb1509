/*
 * Holds a list of boost kinds and values and answers lookups by kind through ISimpleBoostsBag.
 * Deserialized entries are added to the list that the constructor creates.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SimpleBoostsList : ISimpleBoostsBag, IExtensible
    {
        private IExtension __pbn__extensionData;

        public ulong GetCurrentValue(BoostKind boostKind)
        {
            // Returns the value of the first entry whose Kind matches, so a duplicate kind after
            // it is ignored. It returns 0 when there is no match or the list is empty. Boosts must
            // not be null.
            return Boosts.FirstOrDefault(x => x.Kind == boostKind)?.Value ?? 0;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public SimpleBoostsList()
        {
            // An empty list from the start means lookups on a fresh or empty message find nothing
            // instead of throwing.
            Boosts = new List<SimpleBoostValue>();
        }

        [ProtoMember(1)]
        public List<SimpleBoostValue> Boosts { get; set; }
    }
}
