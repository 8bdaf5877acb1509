/*
 * A chat ban of a user for a time span.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BanInfo : IExtensible
    {
        /// <summary>
        /// Both fields are required, so a ban always names its user and its length.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        /// <summary>
        /// The ban length as a raw long; the contract names no unit.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public long TimeSpan { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
