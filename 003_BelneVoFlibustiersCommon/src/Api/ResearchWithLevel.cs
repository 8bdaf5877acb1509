/*
 * A research and a level of it, as a requirement or a trigger.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ResearchWithLevel : IExtensible
    {
        private IExtension __pbn__extensionData;

        public ResearchWithLevel()
        {
        }

        /// <summary>
        /// Takes a plain string rather than a ResearchId object, matching the type of the
        /// ResearchId property.
        /// </summary>
        public ResearchWithLevel(string researchId, int level)
        {
            ResearchId = researchId;
            Level = level;
        }

        [ProtoMember(1, IsRequired = true)]
        public string ResearchId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Level { get; set; }

        public override bool Equals(object obj)
        {
            // Equal only when both the research string and the level match; an object of another
            // type gives false.
            return obj is ResearchWithLevel other && ResearchId == other.ResearchId && Level == other.Level;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: a null ResearchId at level 3 hashes to 0 * 397 ^ 3 = 3; unchecked lets
                // the multiply wrap instead of throwing.
                return ((ResearchId != null ? ResearchId.GetHashCode() : 0) * 397) ^ Level;
            }
        }

        public override string ToString()
        {
            // Example: research "r" at level 2 prints as r:2, and a null ResearchId prints as :2.
            return string.Format("{0}:{1}", ResearchId, Level);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
