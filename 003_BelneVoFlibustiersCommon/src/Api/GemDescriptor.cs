/*
 * Describes one gem: its required CroppedId, its per-level descriptors and its MaxLevel, with
 * GetByLevel returning the descriptor for one level.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GemDescriptor : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string CroppedId { get; set; }

        [ProtoMember(3)]
        public List<GemLevelDescriptor> Levels { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public int MaxLevel { get; set; }

        public GemDescriptor()
        {
            // Starts with an empty list, so a freshly built descriptor can be enumerated or
            // searched without a null check.
            Levels = new List<GemLevelDescriptor>();
        }

        /// <summary>
        /// Returns the first entry whose Level matches. First throws InvalidOperationException when
        /// no entry has that level, and MaxLevel plays no part in the lookup.
        /// </summary>
        public GemLevelDescriptor GetByLevel(int level)
        {
            return Levels.First(x => x.Level == level);
        }
    }
}
