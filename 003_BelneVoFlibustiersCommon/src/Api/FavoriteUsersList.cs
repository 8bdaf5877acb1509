/*
 * The player's favourite users.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class FavoriteUsersList : IExtensible
    {
        /// <summary>
        /// Initialised empty, so it is never null after construction; an empty list writes nothing
        /// on the wire, and decoding appends entries to it.
        /// </summary>
        [ProtoMember(1)]
        public List<UserInfoCropped> Users { get; set; } = new List<UserInfoCropped>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
