/*
 * Protobuf message describing one user's referral state: their own code, how often it was used,
 * completed programs, and whether they entered a code.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class UserReferralProgramInfo : IExtensible
	{
		/// <summary>
		/// The extension object is created lazily, only when createIfMissing is true.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public string MyCode { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public int MyCodeUsagesNumber { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public int CompletedReferralProgramsNumber { get; set; }

		[ProtoMember(4, IsRequired = true)]
		public bool HasEnteredCode { get; set; }

		private IExtension __pbn__extensionData;
	}
}
