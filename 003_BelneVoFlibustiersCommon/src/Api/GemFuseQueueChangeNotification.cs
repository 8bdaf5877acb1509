/*
 * Reports a change to the gem fuse queue. It carries the queue's new state as a required nested
 * message and, optionally, the id of a fused gem.
 */
using ProtoBuf;
using System.ComponentModel;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GemFuseQueueChangeNotification : IExtensible
    {
        private IExtension __pbn__extensionData;
        private string __pbn__FusedGem;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public GemFuseQueue Queue { get; set; }

        [ProtoMember(2)]
        [System.ComponentModel.DefaultValue("")]
        public string FusedGem {
            // Reading never yields null, because an unset value reads as an empty string. Use
            // ShouldSerializeFusedGem to tell an unset value from an empty one.
            get { return __pbn__FusedGem ?? ""; }
            set { __pbn__FusedGem = value; }
        }

        public bool ShouldSerializeFusedGem() {
            return __pbn__FusedGem != null;
        }

        public void ResetFusedGem() {
            __pbn__FusedGem = null;
        }
    }
}
