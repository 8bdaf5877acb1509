/*
 * The player's black list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BannedUsersList : IExtensible
    {
        /// <summary>
        /// Both lists start empty rather than null, so readers can iterate them even when the
        /// message carries no entries.
        /// </summary>
        [ProtoMember(1)]
        public List<BannedUser> Users { get; set; } = new List<BannedUser>();

        /// <summary>
        /// Besides the users, the list carries private mail entries.
        /// </summary>
        [ProtoMember(2)]
        public List<PrivateMailEntry> Messages { get; set; } = new List<PrivateMailEntry>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
