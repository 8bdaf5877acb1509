/*
 * Describes a culture by its two-letter and three-letter codes. Each code is optional on the wire
 * and reads back as an empty string when unset.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class Culture : IExtensible
    {
        private IExtension __pbn__extensionData;
        /// <summary>
        /// These backing fields use null to mean unset, while the public properties never return
        /// null.
        /// </summary>
        private string __pbn__TwoLetterCode;
        private string __pbn__ThreeLetterCode;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        [System.ComponentModel.DefaultValue("")]
        public string TwoLetterCode {
            get { return __pbn__TwoLetterCode ?? ""; }
            set { __pbn__TwoLetterCode = value; }
        }

        /// <summary>
        /// protobuf-net calls this to decide whether to write tag 1, so the code is sent only after
        /// it has been assigned, even when the assigned value is an empty string.
        /// </summary>
        public bool ShouldSerializeTwoLetterCode() {
            return __pbn__TwoLetterCode != null;
        }

        public void ResetTwoLetterCode() {
            __pbn__TwoLetterCode = null;
        }

        [ProtoMember(2)]
        [System.ComponentModel.DefaultValue("")]
        public string ThreeLetterCode {
            get { return __pbn__ThreeLetterCode ?? ""; }
            set { __pbn__ThreeLetterCode = value; }
        }

        /// <summary>
        /// Follows the same rule as the two-letter code. ResetThreeLetterCode makes the field unset
        /// again, so it is left off the wire.
        /// </summary>
        public bool ShouldSerializeThreeLetterCode() {
            return __pbn__ThreeLetterCode != null;
        }

        public void ResetThreeLetterCode() {
            __pbn__ThreeLetterCode = null;
        }
    }
}
