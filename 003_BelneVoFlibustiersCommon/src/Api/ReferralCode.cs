/*
 * Protobuf message carrying a single referral code string under tag 1, with unknown fields kept in
 * an extension object.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class ReferralCode : IExtensible
	{
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public string Code { get; set; }

		private IExtension __pbn__extensionData;
	}
}
