/*
 * Heals, resurrects or dismisses several troops at once.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MultipleTroopsRequest : IExtensible
    {
        /// <summary>
        /// Never null after construction; an empty list writes no field, so the request then names
        /// no troops, and decoding appends to it.
        /// </summary>
        [ProtoMember(1)]
        public List<Troop> Troops { get; set; } = new List<Troop>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
