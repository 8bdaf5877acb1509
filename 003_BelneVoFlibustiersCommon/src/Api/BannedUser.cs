/*
 * A user on the black list and the comment given.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BannedUser : IExtensible
    {
        /// <summary>
        /// The user is required and sent as a cropped user record; the comment is optional and
        /// stays null when the ban had none.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public UserInfoCropped User { get; set; }

        [ProtoMember(2)]
        public string Comment { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
