/*
 * Clan-wars points one member earned.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCPointsEntry : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        /// <summary>
        /// Required, so it is written even when 0.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public ulong TotalPointsEarned { get; set; }

        /// <summary>
        /// A plain int rather than an enum type, so any number passes; left off the wire while 0,
        /// which reads back as 0.
        /// </summary>
        [ProtoMember(3)]
        public int CvCPointsKind { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
