/*
 * Protobuf contract for a hero's state: its name info, level, skin info and the march it is in,
 * all written as required fields under tags 1 to 4. Like the other contracts, it keeps tags it
 * does not declare in its extension data.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HeroInfo : IHeroInfo, IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public HeroNameInfo NameInfo { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public uint Level { get; set; }
        
        [ProtoMember(3, IsRequired = true)]
        public HeroSkinInfo SkinInfo { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public MarchId InMarch { get; set; }
    }
}
