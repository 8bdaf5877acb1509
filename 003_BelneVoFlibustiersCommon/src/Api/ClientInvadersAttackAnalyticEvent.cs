/*
 * Records one attack on an invader for client analytics: invader level and available level, damage
 * dealt, alive flag, hit count and energy used, followed by the player context fields. Unlike most
 * sibling events, it has no alliance or kingdom id. Tags run from 1 to 10 with no gaps.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [ProtoContract]
    public class ClientInvadersAttackAnalyticEvent : IClientAnalyticEvent, IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// IsRequired makes protobuf-net write each value even when it equals the default, so a
        /// zero damage or zero hit count still appears in the payload.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int InvaderLevel { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public int InvaderLevelAvailable { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public int InvaderDamage { get; set; }
        [ProtoMember(4, IsRequired = true)]
        public int InvaderIsAlive { get; set; }
        [ProtoMember(5, IsRequired = true)]
        public int HitsAmount { get; set; }
        [ProtoMember(6, IsRequired = true)]
        public int EnergyUsed { get; set; }
        [ProtoMember(7, IsRequired = true)]
        public int CaptainLevel { get; set; }
        [ProtoMember(8, IsRequired = true)]
        public int MainBuildingLevel { get; set; }
        [ProtoMember(9, IsRequired = true)]
        public int IsDepositorClient { get; set; }
        [ProtoMember(10, IsRequired = true)]
        public string BalanceVersion { get; set; }
    }
}
