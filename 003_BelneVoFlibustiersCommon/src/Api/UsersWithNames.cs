/*
 * A list of users with their names.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UsersWithNames : IExtensible
    {
        /// <summary>
        /// Starts empty, so a reply naming no users gives an empty list rather than null; the order
        /// and any repeated ids are kept as sent.
        /// </summary>
        [ProtoMember(1)]
        public List<UserWithName> NamedUsers { get; set; } = new List<UserWithName>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
