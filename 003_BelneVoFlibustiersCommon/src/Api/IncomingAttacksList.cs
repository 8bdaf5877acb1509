/*
 * Holds every incoming attack as a repeated IncomingAttackData field.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class IncomingAttacksList : ProtoBuf.IExtensible
    {
        public IncomingAttacksList()
        {
            // Starts empty, so a message with no attacks reads back as an empty list, not null.
            IncomingAttacks = new List<IncomingAttackData>();
        }

        [ProtoMember(1)]
        public List<IncomingAttackData> IncomingAttacks { get; set; }
        
        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
