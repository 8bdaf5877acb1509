/*
 * Reports whether a march may start and, on failure, which prerequisites failed.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchPrerequisitesSatisfied : IExtensible
    {
        /// <summary>
        /// One shared instance for success; its failure list is null.
        /// </summary>
        public static readonly MarchPrerequisitesSatisfied True = new MarchPrerequisitesSatisfied(true);

        private IExtension _extensionData;

        /// <summary>
        /// The list defaults to null here, while the parameterless constructor used for
        /// deserialization starts with an empty list, so readers must handle both cases.
        /// </summary>
        public MarchPrerequisitesSatisfied(bool result, List<FailedMarchPrerequisitesId> failedRequirementsIds = null)
        {
            Result = result;
            FailedPrerequisitesID = failedRequirementsIds;
        }

        public static MarchPrerequisitesSatisfied False(List<FailedMarchPrerequisitesId> failedRequirements)
        {
            return new MarchPrerequisitesSatisfied(false, failedRequirements);
        }

        public MarchPrerequisitesSatisfied()
        {
            FailedPrerequisitesID = new List<FailedMarchPrerequisitesId>();
        }

        [ProtoMember(1, IsRequired = true)]
        public bool Result { get; set; }

        [ProtoMember(2)]
        public List<FailedMarchPrerequisitesId> FailedPrerequisitesID { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
