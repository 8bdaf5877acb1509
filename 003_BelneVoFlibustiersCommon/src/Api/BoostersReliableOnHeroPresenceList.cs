/*
 * The boost kinds that count only while the hero is at home.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BoostersReliableOnHeroPresenceList : IExtensible
    {
        [ProtoMember(1)]
        public List<BoostKind> List { get; set; } = new List<BoostKind>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
