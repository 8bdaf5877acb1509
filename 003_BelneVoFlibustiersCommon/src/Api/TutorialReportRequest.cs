/*
 * Bundles a kingdom location, a generator type and a troop value into one request, with all three
 * fields required. Troops holds a single Troop value, not a list.
 */
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class TutorialReportRequest : IExtensible
	{
		[ProtoMember(1, IsRequired = true)]
		public global::BelneVo.Flibustiers.Common.Api.KingdomLocation Location { get; set; }
		
		
		[ProtoMember(2, IsRequired = true)]
		public KingdomCellGeneratorType GeneratorType { get; set; }
		
		
		[ProtoMember(3, IsRequired = true)]
		public Troop Troops { get; set; }
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
	}
}
