/*
 * Applies a generated name, part by part, to the player, city or hero.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ApplyRandomNameChanges : IExtensible
    {
        /// <summary>
        /// ApplyTo picks what the parts are applied to. All four fields are required, so each must
        /// be set before the message is written.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ApplyNameChangesTo ApplyTo { get; set; }

        /// <summary>
        /// The three name parts are sent as ints, not text, and all three are sent whatever ApplyTo
        /// is.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int FirstName { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int Particle { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public int LastName { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
