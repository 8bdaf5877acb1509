/*
 * Protobuf message pairing a count of completed referral programs (tag 1) with the LootBag granted
 * for it (tag 2).
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class ReferralReward : IExtensible
	{
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public int CompletedReferralPrograms { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public LootBag Reward { get; set; }

		/// <summary>
		/// Holds incoming fields without a matching tag, so they survive re-serialization.
		/// </summary>
		private IExtension __pbn__extensionData;
	}
}
