/*
 * Requests a boost for a march, naming the march by its MarchId and giving an inventory id as a
 * string. Both fields are always written.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BoostMarchRequest : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public MarchId MarchId { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public string InventoryId { get; set; }
        
        private IExtension __pbn__extensionData;
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
