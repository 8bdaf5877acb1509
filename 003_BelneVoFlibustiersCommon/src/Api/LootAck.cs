/*
 * Wraps the reply to a loot request: a LootBag that protobuf-net always writes, and an optional
 * error id. The error id is kept in a nullable field, so an error explicitly set to Empty is told
 * apart from one never set.
 */
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LootAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public LootBag Result { get; set; }

        [ProtoMember(2), DefaultValue(ErrorMessageId.Empty)]
        public ErrorMessageId ErrorMessageId
        {
            get
            {
                return __pbn__ErrorMessageId ?? ErrorMessageId.Empty;
            }

            set
            { 
                __pbn__ErrorMessageId = value;
            }
        }
        /// <summary>
        /// Tag 2 is written only after the setter has run. ResetErrorMessageId clears it again, so
        /// the getter falls back to Empty.
        /// </summary>
        public bool ShouldSerializeErrorMessageId() => __pbn__ErrorMessageId != null;
        public void ResetErrorMessageId() => __pbn__ErrorMessageId = null;
        
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
      
        private ErrorMessageId? __pbn__ErrorMessageId;
    }
}
