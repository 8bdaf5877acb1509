/*
 * Protobuf contracts for an uncompressed kingdom map: a list of rows, where each row is a list of
 * KingdomMapCell. Both lists are created empty in constructors, so a map with no rows, or a row
 * with no cells, is still non-null. Nothing here requires rows to have equal cell counts.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class KingdomMapRow : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public KingdomMapRow()
		{
			Cells = new List<KingdomMapCell>();
		}

		[ProtoMember(1)]
		public List<KingdomMapCell> Cells { get; set; }
	}
	
	[ProtoContract]
	public class KingdomMap : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public KingdomMap()
		{
			Rows = new List<KingdomMapRow>();
		}

		[ProtoMember(1)]
		public List<KingdomMapRow> Rows { get; set; }
	}
}
