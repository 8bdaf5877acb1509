/*
 * A set of resources with amounts.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ResourcesAmount : IExtensible
    {
        /// <summary>
        /// Starts empty, so a message without entries yields an empty list, not null.
        /// </summary>
        [ProtoMember(1)]
        public List<ResourceWithAmount> Resources { get; set; } = new List<ResourceWithAmount>();

        /// <summary>
        /// Holds fields this contract does not declare, so protobuf-net writes them back on
        /// re-serialization.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
