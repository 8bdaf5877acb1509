/*
 * Protobuf contract carrying a required home kingdom id and preserving unrecognized fields.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class CvCHomeInfo : IExtensible
	{
		/// <summary>
		/// Required, so written even when zero.
		/// </summary>
		[ProtoMember(1, IsRequired=true)]
		public int HomeKingdomId { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
