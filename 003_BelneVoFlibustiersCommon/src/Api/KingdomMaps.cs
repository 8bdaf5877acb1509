/*
 * Protobuf contracts for kingdom map data: an attack grade with a tick time, one cell object with
 * its kingdom id and location, ruin and satellite state in compressed form, and a compressed
 * objects response. The response carries rows of cell objects together with lists of alliance
 * infos, alliance ids and monster kinds. Every list is created in a constructor, so none is null
 * when the message omits it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class LastAttackData : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public int AttackGrade { get; set; }
		/// <summary>
		/// Stored as a raw long with no conversion in this class. Both members are always written.
		/// </summary>
		[ProtoMember(2, IsRequired = true)]
		public long TimeTicks { get; set; }
	}

	[ProtoContract]
	public class KingomCellWithLocation : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public int KingdomId { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public KingdomLocation Location { get; set; }
		
		[ProtoMember(3, IsRequired = true)]
		public KingdomCellObjectRpc Object { get; set; }
		
	}

	[ProtoContract]
	public class CompressedRuinsData : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		/// <summary>
		/// Declared before tags 1 and 2, but wire order follows the tag numbers. This class
		/// declares no tags 3 or 4, so an incoming message that carries them keeps them in
		/// extensionData.
		/// </summary>
		[ProtoMember(5, IsRequired = true)]
		public int PassiveRuinState { get; set; }

		[ProtoMember(1, IsRequired = true)]
		public long LastArmyRefresh { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public long DeclineStartedAt { get; set; }
	}

	[ProtoContract]
	public class CompressedSatelliteData : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public int SatelliteId { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public UserId Owner { get; set; }
		
		[ProtoMember(4, IsRequired = true)]
		public SatelliteSiegeData SiegeData { get; set; }

		/// <summary>
		/// Tag 2 is declared last. With it, this class uses tags 1 to 4, and all four are always
		/// written.
		/// </summary>
		[ProtoMember(2, IsRequired = true)]
		public AllianceId OwnerAllianceId { get; set; }
	}

	[ProtoContract]
	public class CompressedKingdomObjectsRow : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public CompressedKingdomObjectsRow()
		{
			// Starts empty so a row with no cells is still a non-null list.
			Cells = new List<CompressedKingdomCellObject>();
		}

		[ProtoMember(1)]
		public List<CompressedKingdomCellObject> Cells { get; set; }
	}

	[ProtoContract]
	public class CompressedKingdomObjectsResponse : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public CompressedKingdomObjectsResponse()
		{
			// All four lists start empty, so a response without alliances, monster kinds or rows
			// still exposes non-null lists.
			AllianceInfos = new List<AllianceInfoCropped>();
			AllianceIds = new List<AllianceId>();
			MonsterKinds = new List<string>();
			Rows = new List<CompressedKingdomObjectsRow>();
		}
		
		[ProtoMember(1)]
		public List<AllianceInfoCropped> AllianceInfos { get; set; }

		[ProtoMember(2)]
		public List<AllianceId> AllianceIds { get; set; }

		[ProtoMember(3)]
		public List<string> MonsterKinds { get; set; }

		[ProtoMember(4)]
		public List<CompressedKingdomObjectsRow> Rows { get; set; }
	}
}
