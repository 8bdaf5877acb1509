/*
 * Resources held and when they were last counted.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ResourceState : IExtensible
    {
        /// <summary>
        /// Starts empty, so a message that carries no resources gives an empty list rather than
        /// null.
        /// </summary>
        [ProtoMember(1)]
        public List<ResourceInfo> Resources { get; set; } = new List<ResourceInfo>();

        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it is 0.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public long LastUpdateState { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
