/*
 * A member's request for alliance help: who asked, how many helps it has received out of a
 * maximum, and optionally the research or building it is for. HelpId identifies the request, and
 * IsFull reports when the count has reached the limit.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceHelpEntry : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Compares with ==. For example, 3 of 3 is full and 2 of 3 is not.
        /// </summary>
        public bool IsFull()
        {
            return CurrentAmountOfHelps == MaxNumberOfHelps;
        }

        /// <summary>
        /// Protobuf tag 6, even though it is declared first. The wire format follows the tag
        /// numbers, not the order of the declarations.
        /// </summary>
        [ProtoMember(6, IsRequired = true)]
        public AllianceHelpId HelpId { get; set; }

        [ProtoMember(1, IsRequired = true)]
        public string UserName { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int CurrentAmountOfHelps { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int MaxNumberOfHelps { get; set; }

        /// <summary>
        /// Research and Building are both optional.
        /// </summary>
        [ProtoMember(4, IsRequired = false)]
        public ResearchWithLevel Research { get; set; }

        [ProtoMember(5, IsRequired = false)]
        public BuildingWithLevel Building { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
