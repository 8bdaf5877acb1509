/*
 * Protobuf contracts for map markers. KingdomMarkerRequest carries a location, type and comment;
 * KingdomMarker holds those same three fields plus an int MarkerObjectId; KingdomMarkersList
 * bundles markers.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class KingdomMarker : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public KingdomLocation Location { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public KingdomMarkerType Type { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public string Comment { get; set; }

		/// <summary>
		/// Tags 1–3 match KingdomMarkerRequest field for field, and tag 4 is the only addition, so
		/// the two classes share their wire layout for those fields.
		/// </summary>
		[ProtoMember(4, IsRequired = true)]
		public int MarkerObjectId { get; set; }
	}
	
	[ProtoContract]
	public class KingdomMarkerRequest : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public KingdomLocation Location { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public KingdomMarkerType Type { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public string Comment { get; set; }
	}
	
	[ProtoContract]
	public class KingdomMarkersList : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public KingdomMarkersList()
		{
			// Starts empty so Markers is non-null even when the message holds no markers.
			Markers = new List<KingdomMarker>();
		}
		
		[ProtoMember(1)]
		public List<KingdomMarker> Markers { get; set; }
	}
}
