/*
 * The player's army changed, how and by what action.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CityArmyChangedNotification : IExtensible
    {
        /// <summary>
        /// Both members are required, so Action is written even when it holds the zero value of
        /// UserArmyStateChangeType.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public UserArmyStateDelta Delta { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public UserArmyStateChangeType Action { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
