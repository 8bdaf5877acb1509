/*
 * Carries one page of the top-user ranking. HasMore tells whether another page follows, and
 * MyLevel is sent alongside the entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class TopUsersResponse : ISupportsPaging, IExtensible
    {
        private IExtension __pbn__extensionData;

        /// <summary>
        /// The list starts empty, so a page with no entries comes out as an empty list instead of
        /// null.
        /// </summary>
        public TopUsersResponse() => TopUsers = new List<UserInfoCropped>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)]
        public List<UserInfoCropped> TopUsers { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public bool HasMore { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int MyLevel { get; set; }
    }
}
