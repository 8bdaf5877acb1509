/*
 * Names a monster kind at a level in two forms: a plain one, and an attack form that adds an
 * EnhancedAttack flag.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class MonsterIdWithLevel : ProtoBuf.IExtensible
    {


        [ProtoMember(1, IsRequired = true)]
        public int MonsterKindId { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public int Level { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
    /// <summary>
    /// Tags 1 and 2 match MonsterIdWithLevel. Bytes written from this class and read as
    /// MonsterIdWithLevel give the same kind and level, and tag 3 lands in that class's extension
    /// store.
    /// </summary>
    [ProtoContract()]
    public class AttackMonsterIdWithLevel : ProtoBuf.IExtensible
    {


        [ProtoMember(1, IsRequired = true)]
        public int MonsterKindId { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public int Level { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public bool EnhancedAttack { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }

}
