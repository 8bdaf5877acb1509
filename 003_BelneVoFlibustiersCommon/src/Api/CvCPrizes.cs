/*
 * The prizes of a clan-wars stage.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCPrizes : IExtensible
    {
        /// <summary>
        /// Prize entries in list order, which protobuf-net keeps; starts empty, so a stage without
        /// prizes reads back with an empty list.
        /// </summary>
        [ProtoMember(1)]
        public List<CvCWeightedPrize> WeightedPrizes { get; set; } = new List<CvCWeightedPrize>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
