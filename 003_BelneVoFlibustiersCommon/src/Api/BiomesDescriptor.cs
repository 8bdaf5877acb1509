/*
 * Describes rectangular map zones: each BiomeDescriptor ties a zone id to a top-left and a
 * bottom-right corner, and BiomesDescriptors sends the whole set as one message.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BiomeDescriptor : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public BiomeZoneEnum ZoneId { get; set; }

        /// <summary>
        /// All four coordinates are required, so a corner at 0 is still written; the class keeps
        /// the values as given and does not relate the two corners.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int TopLeftPointX { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int TopLeftPointY { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int BottomRightPointX { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public int BottomRightPointY { get; set; }
    }

    [ProtoContract]
    public class BiomesDescriptors : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public BiomesDescriptors()
        {
            // Starts non-null so decoded descriptors can be appended without a null check.
            this.Descriptors = new List<BiomeDescriptor>();
        }

        [ProtoMember(1)]
        public List<BiomeDescriptor> Descriptors { get; set; }
    }
}
