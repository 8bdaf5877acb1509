/*
 * Protobuf message wrapping a list of ReferralReward entries under tag 1, with unknown fields kept
 * in an extension object.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class ReferralRewardsData : IExtensible
	{
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}

		/// <summary>
		/// A new instance starts with an empty list, so callers can add to or iterate it without a
		/// null check.
		/// </summary>
		public ReferralRewardsData()
		{
			ReferralRewardsDataList = new List<ReferralReward>();
		}

		[ProtoMember(1)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for proto serialization")]
		public List<ReferralReward> ReferralRewardsDataList { get; set; }

		private IExtension __pbn__extensionData;
	}
}
