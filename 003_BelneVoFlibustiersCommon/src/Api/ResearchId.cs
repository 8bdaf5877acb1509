/*
 * Names a research by its game-data id.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ResearchId : IExtensible
    {
        private IExtension __pbn__extensionData;

        /// <summary>
        /// Used by the serializer, which then sets Id.
        /// </summary>
        public ResearchId()
        {
        }

        public ResearchId(string id)
        {
            Id = id;
        }

        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }

        /// <summary>
        /// Equal when the Id strings match by ordinal comparison, two null Ids included; objects of
        /// other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ResearchId other && Id == other.Id;
        }

        /// <summary>
        /// Hashes the same string that Equals compares, so equal ids hash alike; a null Id hashes
        /// to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return Id != null ? Id.GetHashCode() : 0;
        }

        /// <summary>
        /// Returns the bare Id, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Id;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
