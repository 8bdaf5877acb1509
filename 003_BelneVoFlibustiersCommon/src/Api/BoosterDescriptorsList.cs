/*
 * The boosters table of the game data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BoosterDescriptorsList : IExtensible
    {
        /// <summary>
        /// Starts as an empty list, so an empty table reads as no descriptors rather than null;
        /// each entry carries its own string Id.
        /// </summary>
        [ProtoMember(1)]
        public List<BoosterDescriptor> Descriptors { get; set; } = new List<BoosterDescriptor>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
