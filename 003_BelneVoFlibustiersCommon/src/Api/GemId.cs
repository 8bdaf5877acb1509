/*
 * A string gem identifier wrapped as a protobuf message with ordinal value equality; EquipmentItem
 * passes its Id to game data to find the gem's level descriptor.
 */
namespace BelneVo.Flibustiers.Common.Api
{
    using ProtoBuf;

    [ProtoContract]
    public class GemId : IExtensible
    {
        private IExtension _extensionData;

        protected bool Equals(GemId other)
        {
            return string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((GemId) obj);
        }

        public override int GetHashCode()
        {
            // A null Id hashes as 0, matching Equals, which treats two null Ids as equal.
            return Id?.GetHashCode() ?? 0;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)] public string Id { get; set; }
    }
}
