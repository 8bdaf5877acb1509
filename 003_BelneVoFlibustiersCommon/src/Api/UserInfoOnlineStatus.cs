/*
 * Pairs a cropped user info record with a flag for whether that user is online.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserInfoOnlineStatus : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// Despite the plural name, this holds a single UserInfoCropped.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public UserInfoCropped MembersInfo { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public bool IsOnline { get; set; }
    }
}
