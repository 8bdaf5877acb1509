/*
 * Holds the gem currently being fused, if any, and the timer that tracks the fuse.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GemFuseQueue : IExtensible
    {
        private IExtension __pbn__extensionData;
        /// <summary>
        /// Null means unset; the public property maps null to an empty string for readers.
        /// </summary>
        private string __pbn__GemInFuse;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        [System.ComponentModel.DefaultValue("")]
        public string GemInFuse {
            get { return __pbn__GemInFuse ?? ""; }
            set { __pbn__GemInFuse = value; }
        }

        /// <summary>
        /// protobuf-net consults this method, so GemInFuse is written only after it has been
        /// assigned, even if the assigned value is an empty string. ResetGemInFuse returns it to
        /// unset.
        /// </summary>
        public bool ShouldSerializeGemInFuse() {
            return __pbn__GemInFuse != null;
        }

        public void ResetGemInFuse() {
            __pbn__GemInFuse = null;
        }

        [ProtoMember(2)]
        public TimerId TimerId { get; set; }
    }
}
