/*
 * The VIP levels table of the game data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class VipLevelsDescriptorList : IExtensible
    {
        /// <summary>
        /// Starts empty, not null; the list keeps the levels in the order sent and neither sorts
        /// them by Level or Points nor rejects duplicates.
        /// </summary>
        [ProtoMember(1)]
        public List<VipLevelDescriptor> Descriptors { get; set; } = new List<VipLevelDescriptor>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
