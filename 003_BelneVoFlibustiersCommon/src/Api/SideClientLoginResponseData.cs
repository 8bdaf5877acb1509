/*
 * Login reply for a side-client provider: a provider kind stored as an int, an optional
 * AlreadyRegistered flag, and optional provider login data. The AlreadyRegistered flag uses a
 * nullable backing field so that protobuf-net can tell "not set" apart from false. ForMRG builds a
 * complete reply for the MRGames kind.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SideClientLoginResponseData : IExtensible
    {
        private IExtension __pbn__extensionData;
        /// <summary>
        /// null means the flag was never set or has been reset. The public property reports that
        /// state as false.
        /// </summary>
        private bool? __pbn__AlreadyRegistered;

        public static SideClientLoginResponseData ForMRG(string token, bool alreadyRegistered)
        {
            return new SideClientLoginResponseData
                {
                    SideClientProviderKind = (int) BelneVo.Flibustiers.Common.Api.SideClientProviderKind.MRGames,
                    MRLoginResponseData = new MRLoginResponseData() {LoginToken = token},
                    AlreadyRegistered = alreadyRegistered
                };
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int SideClientProviderKind { get; set; }

        [ProtoMember(3, IsRequired = false)]
        public bool AlreadyRegistered
        {
            // An unset flag reads as false, so callers cannot see the difference from an explicit
            // false; ShouldSerializeAlreadyRegistered exposes it.
            get { return __pbn__AlreadyRegistered.GetValueOrDefault(); }
            set { __pbn__AlreadyRegistered = value; }
        }

        /// <summary>
        /// protobuf-net finds this ShouldSerialize* method by name and writes tag 3 only when it
        /// returns true.
        /// </summary>
        public bool ShouldSerializeAlreadyRegistered()
        {
            return __pbn__AlreadyRegistered.HasValue;
        }

        public void ResetAlreadyRegistered()
        {
            __pbn__AlreadyRegistered = null;
        }

        [ProtoMember(2, IsRequired = false)]
        public MRLoginResponseData MRLoginResponseData { get; set; }
    }
}
