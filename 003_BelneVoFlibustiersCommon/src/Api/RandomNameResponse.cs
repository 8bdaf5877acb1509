/*
 * A generated name in three parts.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class RandomNameResponse : IExtensible
    {
        /// <summary>
        /// Each of the three parts is required and is a RandomNamePart holding a table index beside
        /// its text.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public RandomNamePart FirstName { get; set; }

        /// <summary>
        /// The joining part between the first and last name, sent as its own part.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public RandomNamePart Particle { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public RandomNamePart LastName { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
