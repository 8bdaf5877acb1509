/*
 * Defines protobuf-net message classes for ruin settings, ruin level bands, satellite state and
 * configuration, satellite loss logs, cards, shop and bank listings, and tiered prices. Each
 * property is bound to a ProtoMember tag number. On the wire, a value is identified only by that
 * tag, not by the property name or its position in the class. Groups of descriptors travel inside
 * small wrapper classes whose single repeated member is created in the constructor, so a new or
 * decoded wrapper holds an empty list rather than null. Every class keeps unrecognised fields in a
 * private extension slot, so they survive a decode followed by a re-encode.
 */
using System.Collections.Generic;
using ProtoBuf;


namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Settings for one ruin level: resource amount, Min/Max weight pairs for armies, spies and
	/// beasts, two minute timers, two loot ids, troop deltas and a per-zone minimum. The class only
	/// stores these values; any ordering between a Min and its Max is left to the code that fills
	/// or reads them.
	/// </summary>
	[ProtoContract()]
	public class RuinsChars : ProtoBuf.IExtensible
	{
		/// <summary>
		/// Holds fields whose tags this class does not declare. It stays null until protobuf-net
		/// asks for it with createIfMissing set, so a message with no unknown fields carries no
		/// extra object.
		/// </summary>
		private ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// This is an explicit interface implementation, so callers reach it only through an
		/// IExtensible reference. The field is passed by ref so Extensible can create the extension
		/// object and store it in place.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public RuinsChars()
		{
			// protobuf-net runs this constructor before reading and adds decoded entries to the
			// list it finds. A message with no TroopDeltas entries therefore decodes to an empty
			// list, not null. Merging into an existing instance appends to its current entries.
			this.TroopDeltas = new List<BelneVo.Flibustiers.Common.Api.UnitDelta>();
		}
	
		/// <summary>
		/// IsRequired makes protobuf-net write the value even when it equals the type default, so a
		/// Level of 0 is still sent rather than dropped. The same holds for every required member
		/// below. A negative int such as -1 is sent as a plain varint and takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int Level { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public ulong ResourcesAmount { get; set; }
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public ulong MinArmyWeight { get; set; }
		[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
		public ulong MaxArmyWeight { get; set; }
		[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
		public ulong MinSpiesWeight { get; set; }
		[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
		public ulong MaxSpiesWeight { get; set; }
		/// <summary>
		/// Tags 11 and 12 sit between 6 and 7 in the declarations. Only the numbers matter on the
		/// wire, so these lines can be moved freely. Changing a number, however, makes already
		/// encoded data land in the wrong member.
		/// </summary>
		[global::ProtoBuf.ProtoMember(11, IsRequired = true)]
		public ulong MinBeastsWeight { get; set; }
		[global::ProtoBuf.ProtoMember(12, IsRequired = true)]
		public ulong MaxBeastsWeight { get; set; }
		/// <summary>
		/// DeclineInMinutes and RefreshInMinutes are signed ints. Nothing here keeps them positive
		/// or relates one to the other.
		/// </summary>
		[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
		public int DeclineInMinutes { get; set; }
		[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
		public int RefreshInMinutes { get; set; }
		/// <summary>
		/// The loot id strings are marked required, but the class does not check them for null or
		/// empty content.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = true)]
		public string DefeatLootId { get; set; }
		/// <summary>
		/// The only member in this class without IsRequired. As a repeated field, an empty list
		/// emits no bytes at all, and its entries keep their written order when decoded.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10)]
		public List<BelneVo.Flibustiers.Common.Api.UnitDelta> TroopDeltas { get; set; }
		[global::ProtoBuf.ProtoMember(13, IsRequired = true)]
		public string ShowLootId { get; set; }
		[global::ProtoBuf.ProtoMember(14, IsRequired = true)]
		public int MinRuinsPerZone { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper that lets a set of RuinsChars travel as one message. Its list is created in the
	/// constructor, so it is empty rather than null when nothing was sent.
	/// </summary>
	[ProtoContract()]
	public class RuinsCharsList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public RuinsCharsList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.RuinsChars>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.RuinsChars> List { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Three timestamps for a ruin cell, declared in tag order 3, 1, 2. They are raw long values;
	/// the class neither fixes their unit nor checks that they are ordered.
	/// </summary>
	[ProtoContract()]
	public class PassiveRuinsCellInfo : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public PassiveRuinsCellInfo()
		{
		}
	
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public long DeclineStartedAt { get; set; }
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public long LastReinforcement { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public long DisappearsAt { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Maps a ruin level to a band of player levels. For example, RuinLevel 3 with MinPlayerLevel
	/// 10 and MaxPlayerLevel 20 is one row; whether the bounds are inclusive is decided by the code
	/// that reads the row.
	/// </summary>
	[ProtoContract()]
	public class RuinLevelChars : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public RuinLevelChars()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int RuinLevel { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public int MinPlayerLevel { get; set; }
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public int MaxPlayerLevel { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper for RuinLevelChars rows, kept in the order they were written.
	/// </summary>
	[ProtoContract()]
	public class RuinLevelCharsList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public RuinLevelCharsList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.RuinLevelChars>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.RuinLevelChars> List { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Records a siege on a satellite: the march that started it, the start time and the besieging
	/// alliance. RpcSatelliteData carries it as SiegeData.
	/// </summary>
	[ProtoContract()]
	public class SatelliteSiegeData : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteSiegeData()
		{
		}
	
		/// <summary>
		/// StartedBy and BesiegerAllianceId are message types, so each is encoded as a nested
		/// length-prefixed message rather than a scalar.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.MarchId StartedBy { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public long StartedAt { get; set; }
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.AllianceId BesiegerAllianceId { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Identifies the satellite action currently running and when it began. RpcSatelliteData
	/// carries it as CurrentEvent.
	/// </summary>
	[ProtoContract()]
	public class CurrentSatelliteEventData : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public CurrentSatelliteEventData()
		{
		}
	
		/// <summary>
		/// SatelliteActionId is a plain int rather than an enum, so any value decodes without
		/// complaint.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int SatelliteActionId { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public long ActionStartedAt { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// State of one satellite as exchanged: owner, owning alliance, siege, running event, next
	/// event time, level, location and last gold claim. The constructor leaves every nested message
	/// member null until it is assigned or decoded.
	/// </summary>
	[ProtoContract()]
	public class RpcSatelliteData : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public RpcSatelliteData()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int SatelliteId { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.UserId Owner { get; set; }
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.SatelliteSiegeData SiegeData { get; set; }
		[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.CurrentSatelliteEventData CurrentEvent { get; set; }
		[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
		public long NextSatelliteEvent { get; set; }
		[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.AllianceId OwnerAllianceId { get; set; }
		[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
		public int Level { get; set; }
		[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.KingdomLocation SatelliteLocation { get; set; }
		/// <summary>
		/// Unlike the other members, this one may be absent. The value lives in a nullable field,
		/// and the getter turns absence into 0. protobuf-net calls ShouldSerializeGoldLastClaimedAt
		/// and skips tag 10 while the field is null. Assigning 0 still writes the tag, because the
		/// backing value is then non-null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10)]
		public long GoldLastClaimedAt
		{
			get => __pbn__GoldLastClaimedAt.GetValueOrDefault();
			set => __pbn__GoldLastClaimedAt = value;
		}
		public bool ShouldSerializeGoldLastClaimedAt() => __pbn__GoldLastClaimedAt != null;
		/// <summary>
		/// Clearing the field makes the getter return 0 again. Unlike assigning 0, it also drops
		/// tag 10 from the next encoding.
		/// </summary>
		public void ResetGoldLastClaimedAt() => __pbn__GoldLastClaimedAt = null;
		/// <summary>
		/// Null means the value was never set or was reset. Decoding fills it only when tag 10 is
		/// present in the data.
		/// </summary>
		private long? __pbn__GoldLastClaimedAt;
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper carrying many RpcSatelliteData entries as one message.
	/// </summary>
	[ProtoContract()]
	public class RpcSatelliteList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public RpcSatelliteList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.RpcSatelliteData>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.RpcSatelliteData> List { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Pairs one boost value with a satellite level. SatelliteBonusList gathers these entries.
	/// </summary>
	[ProtoContract()]
	public class SatelliteBonusDescriptor : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteBonusDescriptor()
		{
		}
	
		/// <summary>
		/// Boost is a nested message, encoded length-prefixed inside this one.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.SimpleBoostValue Boost { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public int Level { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	[ProtoContract()]
	public class SatelliteBonusList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteBonusList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.SatelliteBonusDescriptor>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.SatelliteBonusDescriptor> List { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Per-level satellite figures: gold per hour, weight and maximum deposit. Level is declared
	/// first but carries tag 2, while GoldPerHour carries tag 1.
	/// </summary>
	[ProtoContract()]
	public class SatelliteDescriptor : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteDescriptor()
		{
		}
	
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public int Level { get; set; }
		/// <summary>
		/// The gold members are ulong, so negative amounts cannot be represented, whereas
		/// SatelliteWeight is a signed int.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public ulong GoldPerHour { get; set; }
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public int SatelliteWeight { get; set; }
		[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
		public ulong SatelliteMaxDeposit { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper for SatelliteDescriptor entries.
	/// </summary>
	[ProtoContract()]
	public class SatelliteDescriptorList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteDescriptorList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.SatelliteDescriptor>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.SatelliteDescriptor> List { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// One possible satellite event for a given satellite level. It holds an event type, an id, a
	/// loot id, an int weight, a price type, and two price members: a LootBag and an ArmyState.
	/// </summary>
	[ProtoContract()]
	public class SatelliteEventDescriptor : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteEventDescriptor()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int SatelliteEventType { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public int ForSatelliteLevel { get; set; }
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public int EventId { get; set; }
		[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
		public string EventLootId { get; set; }
		[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
		public int InternalTypeWeight { get; set; }
		/// <summary>
		/// EventPriceType is a plain int that the class does not tie to either price member. Both
		/// price members are written whenever they are set.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
		public int EventPriceType { get; set; }
		[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.LootBag EventPriceResources { get; set; }
		[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.ArmyState EventPriceArmy { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper for SatelliteEventDescriptor entries.
	/// </summary>
	[ProtoContract()]
	public class SatelliteEventDescriptorList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteEventDescriptorList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.SatelliteEventDescriptor>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.SatelliteEventDescriptor> List { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Associates an event type with an int weight and a double coefficient.
	/// </summary>
	[ProtoContract()]
	public class SatelliteEventTypeWeight : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteEventTypeWeight()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int SatelliteEventType { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public int TypeWeight { get; set; }
		/// <summary>
		/// A double is written as a fixed eight-byte field, whatever its value.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public double TypeCoef { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper for SatelliteEventTypeWeight entries.
	/// </summary>
	[ProtoContract()]
	public class SatelliteEventTypeWeightList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteEventTypeWeightList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.SatelliteEventTypeWeight>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.SatelliteEventTypeWeight> List { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Result for a single satellite id, given as a SatelliteCheckResponseCode.
	/// </summary>
	[ProtoContract()]
	public class SatelliteCheckResponse : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteCheckResponse()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int SatelliteId { get; set; }
		/// <summary>
		/// protobuf-net writes the enum as its underlying integer value.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.SatelliteCheckResponseCode Code { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Request naming one satellite by id. Because the id is required, an id of 0 is still sent.
	/// </summary>
	[ProtoContract()]
	public class RemoveSatelliteRequest : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public RemoveSatelliteRequest()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int SatelliteId { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Explains how a satellite was lost, and optionally who captured it.
	/// </summary>
	[ProtoContract()]
	public class SatelliteLostData : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public SatelliteLostData()
		{
			// Cause starts as UprisedCause. A new object, or one decoded from bytes without tag 1,
			// therefore reports that cause unless another is assigned.
			this.Cause = SatelliteLostCause.UprisedCause;
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.SatelliteLostCause Cause { get; set; }
		/// <summary>
		/// CapturedBy is optional. A null reference is left off the wire, and decoding without tag
		/// 2 leaves it null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2)]
		public BelneVo.Flibustiers.Common.Api.UserInfoCropped CapturedBy { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// One entry in a satellite loss log. SatelliteId is declared first but uses tag 5, and
	/// LostCause nests a SatelliteLostData message.
	/// </summary>
	[ProtoContract()]
	public class LostSatelliteLogData : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public LostSatelliteLogData()
		{
		}
	
		[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
		public int SatelliteId { get; set; }
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.KingdomLocation Location { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public int Level { get; set; }
		/// <summary>
		/// LostAtUTC is a raw long; the class applies no unit or time conversion to it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public long LostAtUTC { get; set; }
		[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.SatelliteLostData LostCause { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper whose repeated member is named Data rather than List, unlike the other wrappers
	/// here.
	/// </summary>
	[ProtoContract()]
	public class LostSatellitesList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public LostSatellitesList()
		{
			this.Data = new List<BelneVo.Flibustiers.Common.Api.LostSatelliteLogData>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.LostSatelliteLogData> Data { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// One card entry: an item id string, an unsigned value and a suffix string, all required.
	/// </summary>
	[ProtoContract()]
	public class AvailableCardDescriptor : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public AvailableCardDescriptor()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public string Itemid { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public ulong CardValue { get; set; }
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public string Suffix { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper for AvailableCardDescriptor entries.
	/// </summary>
	[ProtoContract()]
	public class AvailableCardsList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public AvailableCardsList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.AvailableCardDescriptor>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.AvailableCardDescriptor> List { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wraps ShopItemDescriptor entries under the name Descriptors.
	/// </summary>
	[ProtoContract()]
	public class ShopItemsDescriptorsList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public ShopItemsDescriptorsList()
		{
			this.Descriptors = new List<BelneVo.Flibustiers.Common.Api.ShopItemDescriptor>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.ShopItemDescriptor> Descriptors { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// One bank bundle: id, BankBundleType2 bundle type, price tier, time limit, two gold figures,
	/// profit percent, loot container id and a special-offer flag.
	/// </summary>
	[ProtoContract()]
	public class BankItemDescriptor : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public BankItemDescriptor()
		{
			// PriceTier starts as Price1. An object built, or decoded without tag 4, therefore
			// reports Price1.
			this.PriceTier = BelneVo.Flibustiers.Common.Api.PriceTier.Price1;
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int Id { get; set; }
		[global::ProtoBuf.ProtoMember(3, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.BankBundleType2 BundleType { get; set; }
		[global::ProtoBuf.ProtoMember(4, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.PriceTier PriceTier { get; set; }
		/// <summary>
		/// TimeLimitInSecs is a uint, and a value of 0 is still written because the member is
		/// required.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true)]
		public uint TimeLimitInSecs { get; set; }
		[global::ProtoBuf.ProtoMember(6, IsRequired = true)]
		public ulong EstimatedPriceInGold { get; set; }
		[global::ProtoBuf.ProtoMember(7, IsRequired = true)]
		public ulong FreeGold { get; set; }
		/// <summary>
		/// ProfitPercent is stored as given. No relation to EstimatedPriceInGold or FreeGold is
		/// computed here.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = true)]
		public uint ProfitPercent { get; set; }
		[global::ProtoBuf.ProtoMember(9, IsRequired = true)]
		public string LootContainerId { get; set; }
		[global::ProtoBuf.ProtoMember(10, IsRequired = true)]
		public bool AllowSpecialOffer { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper for BankItemDescriptor entries, held in a list named Descriptors.
	/// </summary>
	[ProtoContract()]
	public class BankItemsData : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public BankItemsData()
		{
			this.Descriptors = new List<BelneVo.Flibustiers.Common.Api.BankItemDescriptor>();
		}
	
		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.BankItemDescriptor> Descriptors { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// One price: an int currency code and a double amount, both always written.
	/// </summary>
	[ProtoContract()]
	public class PriceEntry : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public PriceEntry()
		{
		}
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public int Currency { get; set; }
		[global::ProtoBuf.ProtoMember(2, IsRequired = true)]
		public double Amount { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Groups the PriceEntry values that belong to one PriceTier.
	/// </summary>
	[ProtoContract()]
	public class TierPriceData : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public TierPriceData()
		{
			// Tier starts as Price1, and Prices starts empty. A decoded message with neither tag
			// present therefore yields Price1 with no entries.
			this.Tier = PriceTier.Price1;
			this.Prices = new List<BelneVo.Flibustiers.Common.Api.PriceEntry>();
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public BelneVo.Flibustiers.Common.Api.PriceTier Tier { get; set; }
		[global::ProtoBuf.ProtoMember(2)]
		public List<BelneVo.Flibustiers.Common.Api.PriceEntry> Prices { get; set; }
	}
}

namespace BelneVo.Flibustiers.Common.Api 
{
	/// <summary>
	/// Wrapper for TierPriceData entries, one per tier as written. Nothing here rejects two entries
	/// with the same tier.
	/// </summary>
	[ProtoContract()]
	public class PriceDataList : ProtoBuf.IExtensible
	{
		private ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
		public PriceDataList()
		{
			this.List = new List<BelneVo.Flibustiers.Common.Api.TierPriceData>();
		}

		[global::ProtoBuf.ProtoMember(1)]
		public List<BelneVo.Flibustiers.Common.Api.TierPriceData> List { get; set; }
	}
}
