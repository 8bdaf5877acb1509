/*
 * The clan-wars points of every member of an alliance.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCFullAlliancePoints : IExtensible
    {
        [ProtoMember(1)]
        public List<CvCUserPointsByCategories> UserPointsBreakDown { get; set; } = new List<CvCUserPointsByCategories>();

        /// <summary>
        /// The alliance's points, all members together.
        /// </summary>
        [ProtoMember(2)]
        public ulong TotalSum { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
