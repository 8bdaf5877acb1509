/*
 * The daily check-in bonus: which day it is and whether today's is open.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class DailyBonusesData : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public int CurrentDay { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public bool CanCheckInToday { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
