/*
 * Protobuf contracts for tile and kingdom data: an item bag, a tile's type and location, a tile
 * descriptor, kingdom statistics, a cropped kingdom listing with its list, timed kingdom event
 * boosts with their list, and weekly event descriptors with their list. IsLocal and FinishTime are
 * optional scalars. Each keeps a nullable backing field plus the ShouldSerialize/Reset method pair
 * that protobuf-net looks up by name, so "never set" stays distinct from false or zero on the wire
 * while the public getter still returns the default.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	
	[ProtoContract]
	public class ItemBag : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		/// <summary>
		/// Both members are ulong and always written, so zero is sent explicitly rather than
		/// dropped.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public ulong ItemKind { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public ulong Number { get; set; }
	}
	
	[ProtoContract]
	public class TileInfo : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public int ObjectType { get; set; }
		
		[ProtoMember(2, IsRequired = true)]
		public KingdomLocation Location { get; set; }
	}

	[ProtoContract]
	public class TileDescriptor : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public TileDescriptor()
		{
			// Neutral holds unless the message carries tag 1.
			NpcCitadelState = NpcCitadelState.Neutral;
		}

		[ProtoMember(1, IsRequired = true)]
		public NpcCitadelState NpcCitadelState { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public string Description { get; set; }
	}
	
	[ProtoContract]
	public class KingdomStats : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		/// <summary>
		/// Three long values, all always written. No time unit or epoch is applied in this class.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public long CreationTimeInUTC { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public long AverageTopInfluence { get; set; }
		
		[ProtoMember(3, IsRequired = true)]
		public long KingdomPopulation { get; set; }
	}
	
	[ProtoContract]
	public class KingdomInfoCropped : IExtensible
	{
		private IExtension extensionData;
		/// <summary>
		/// Null means IsLocal was never set or was cleared by ResetIsLocal. The property hides this
		/// by reading null as false.
		/// </summary>
		private bool? isLocal;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public KingdomInfoCropped()
		{
			HallInfos = new List<AllianceHallInfoCropped>();
		}

		[ProtoMember(1, IsRequired = true)]
		public int KingdomId { get; set; }

		/// <summary>
		/// Sent alongside TopAlliance on tag 2. Nothing in this class keeps the id and the alliance
		/// info consistent with each other.
		/// </summary>
		[ProtoMember(5, IsRequired = true)]
		public AllianceId TopAllianceId { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public AllianceInfoCropped TopAlliance { get; set; }

		/// <summary>
		/// Marked optional, yet the constructor still gives it an empty list, so HallInfos is
		/// non-null even when tag 3 is absent.
		/// </summary>
		[ProtoMember(3, IsRequired = false)]
		public List<AllianceHallInfoCropped> HallInfos { get; set; }

		[ProtoMember(4, IsRequired = true)]
		public KingdomStats Stats { get; set; }

		[ProtoMember(6, IsRequired = false)]
		public bool IsLocal
		{
			// Example: a message without tag 6 leaves isLocal null, so IsLocal reads false and a
			// re-serialize omits tag 6. After IsLocal = false is assigned, tag 6 is written as
			// false.
			get { return isLocal.GetValueOrDefault(); }
			set { isLocal = value; }
		}

		/// <summary>
		/// protobuf-net calls this before writing tag 6, and a false result skips the field.
		/// </summary>
		public bool ShouldSerializeIsLocal()
		{
			return isLocal.HasValue;
		}

		/// <summary>
		/// Returns the field to unset, so the next serialization omits tag 6 instead of writing
		/// false.
		/// </summary>
		public void ResetIsLocal()
		{
			isLocal = null;
		}

		[ProtoMember(7, IsRequired = true)]
		public string SystemId { get; set; }
	}

	[ProtoContract]
	public class KingdomsList : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public KingdomsList()
		{
			List = new List<KingdomInfoCropped>();
		}
		
		[ProtoMember(1)]
		public List<KingdomInfoCropped> List { get; set; }
	}

	[ProtoContract]
	public class KimgdomEventBoost : IExtensible
	{
		private IExtension extensionData;
		/// <summary>
		/// Same pattern as isLocal. Null leaves tag 2 off the wire, and FinishTime then reads 0.
		/// </summary>
		private long? finishTime;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public string Id { get; set; }

		[ProtoMember(2, IsRequired = false)]
		public long FinishTime
		{
			get { return finishTime.GetValueOrDefault(); }
			set { finishTime = value; }
		}

		public bool ShouldSerializeFinishTime()
		{
			return finishTime.HasValue;
		}

		public void ResetFinishTime()
		{
			finishTime = null;
		}

		[ProtoMember(3, IsRequired = true)]
		public SimpleBoostValue BoostValue { get; set; }
	}

	[ProtoContract]
	public class KimgdomEventBoostList : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public KimgdomEventBoostList()
		{
			// Starts empty so Events is non-null when the message carries no boosts.
			Events = new List<KimgdomEventBoost>();
		}
		
		[ProtoMember(1)]
		public List<KimgdomEventBoost> Events { get; set; }
	}

	[ProtoContract]
	public class KingdomEventDescriptor : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public string Id { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public SimpleBoostValue Boost { get; set; }

		/// <summary>
		/// Both DurationInHours and StartWeekDay are uint, so neither can hold a negative value.
		/// Both are always written.
		/// </summary>
		[ProtoMember(3, IsRequired = true)]
		public uint DurationInHours { get; set; }

		[ProtoMember(4, IsRequired = true)]
		public uint StartWeekDay { get; set; }
	}

	[ProtoContract]
	public class KingdomEventDescriptorsList : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public KingdomEventDescriptorsList()
		{
			this.Descriptors = new List<KingdomEventDescriptor>();
		}
		
		[ProtoMember(1)]
		public List<KingdomEventDescriptor> Descriptors { get; set; }
	}
}
