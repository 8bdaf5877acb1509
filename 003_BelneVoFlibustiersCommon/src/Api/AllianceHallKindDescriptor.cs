/*
 * Game data of one alliance hall kind, by its number.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceHallKindDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
