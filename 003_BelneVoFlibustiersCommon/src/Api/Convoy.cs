/*
 * Defines the protobuf-net messages for alliance hall traffic. It covers lists of hall kind
 * descriptors and hall summaries, and requests to start a trade convoy, change a hall's tax and
 * fetch a hall's storage or reinforcements. It also covers the reinforcement list and convoy list
 * returned to the client, and notifications when a hall's tax, reinforcements, convoy, owner or
 * stored resources change. Every class keeps unrecognised wire fields in a private extension slot,
 * so they survive a read followed by a rewrite. List properties are filled in constructors,
 * because protobuf-net runs the parameterless constructor before it adds decoded items.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class AllianceHallDescriptorsList: IExtensible
	{
		/// <summary>
		/// Holds any wire fields that no ProtoMember in this class claims, so fields added by a
		/// newer peer are carried along instead of dropped.
		/// </summary>
		private IExtension extensionData;
		/// <summary>
		/// Explicit interface member, so the store is reached only through an IExtensible
		/// reference; Extensible.GetExtensionObject allocates it only when createIfMissing is true
		/// and the field is still null.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public AllianceHallDescriptorsList()
		{
			List = new List<AllianceHallKindDescriptor>();
		}
		/// <summary>
		/// Repeated tag 1 with one entry per descriptor; an empty list writes nothing, and the
		/// constructor's list means the reader still gets an empty list rather than null.
		/// </summary>
		[ProtoMember(1)]
		public List<AllianceHallKindDescriptor> List { get; set; }
	}

	[ProtoContract]
	public class AllAllianceHalls : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public AllAllianceHalls()
		{
			Infos = new List<AllianceHallEssentialInfo>();
		}
		[ProtoMember(1)]
		public List<AllianceHallEssentialInfo> Infos { get; set; }
	}

	/// <summary>
	/// Asks to send a loot bag from one alliance hall to a user as a trade convoy.
	/// </summary>
	[ProtoContract]
	public class StartAHTradeConvoyRequest : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		/// <summary>
		/// The wire layout is fixed by tag numbers, not by declaration order: From is declared
		/// first but uses tag 3, so renumbering a tag breaks existing peers while reordering
		/// properties does not.
		/// </summary>
		[ProtoMember(3, IsRequired = true)]
		public AllianceHallId From { get; set; }

		/// <summary>
		/// IsRequired makes protobuf-net always write this field, even when it holds a default
		/// value.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public LootBag LootToTransfer { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public UserId TransferTo { get; set; }
	}

	[ProtoContract]
	public class ChangeAHTaxRequest : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired=true)]
		public AllianceHallId HallId { get; set; }

		/// <summary>
		/// This class enforces no range on the percentage, so zero, negative or very large values
		/// serialise exactly as given.
		/// </summary>
		[ProtoMember(2, IsRequired = true)]
		public int NewTaxPercent { get; set; }
	}

	[ProtoContract]
	public class GetAHResourceStorageRequest : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public AllianceHallId HallId { get; set; }
	}

	[ProtoContract]
	public class GetAHReinforcementsRequest : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public AllianceHallId HallId { get; set; }
	}

	/// <summary>
	/// One entry of AllAHReinforcementsList, pairing the march id with the army state and hero info
	/// under it; all three fields are required.
	/// </summary>
	[ProtoContract]
	public class AHReinforcementEntry : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public MarchId ReinforcementId { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public ArmyState ReinforcementArmy { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public HeroInfo HeroInReinforcement { get; set; }
	}

	[ProtoContract]
	public class AllAHReinforcementsList : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public AllAHReinforcementsList()
		{
			Reinforcements = new List<AHReinforcementEntry>();
		}

		[ProtoMember(1)]
		public List<AHReinforcementEntry> Reinforcements { get; set; }
	}

	/// <summary>
	/// Carries only the hall id, so a receiver learns which hall is affected but gets no tax values
	/// from this message.
	/// </summary>
	[ProtoContract]
	public class AllianceHallTaxChangeAvailableNotification : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public AllianceHallId HallId { get; set; }
	}

	[ProtoContract]
	public class AllianceHallReinforcementsChangedNotification : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public AllianceHallId HallId { get; set; }
	}
	
	/// <summary>
	/// Marches may be empty on the wire, which leaves the constructor's empty list. Result is
	/// required, so the acknowledgement is always present even when no marches are listed.
	/// </summary>
	[ProtoContract]
	public class AllianceHallConvoys : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public AllianceHallConvoys()
		{
			Marches = new List<MarchInfo>();
		}
		[ProtoMember(1)]
		public List<MarchInfo> Marches { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public BoolAck Result { get; set; }
	}

	[ProtoContract]
	public class AllianceHallConvoyUpdatedNotification : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public MarchInfo MarchInfo { get; set; }
	}

	[ProtoContract]
	public class AllianceHallCapturedNotification : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public AllianceHallId HallId { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public AllianceId CapturedBy { get; set; }

		/// <summary>
		/// Optional tag 3 with no default or ShouldSerialize hook: a null value is simply not
		/// written and stays null after reading, unlike the required CapturedBy id.
		/// </summary>
		[ProtoMember(3)]
		public AllianceInfoCropped AllianceInfoCropped { get; set; }
	}

	[ProtoContract]
	public class AllianceHallTaxChangedNotification : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public AllianceHallId HallId { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public int NewTax { get; set; }

		/// <summary>
		/// Raw long that the class never converts; it is required, so a value of 0 is still
		/// written.
		/// </summary>
		[ProtoMember(3, IsRequired = true)]
		public long TaxChangeTicks { get; set; }
	}

	[ProtoContract]
	public class AllianceHallResourcesChangedNotification : IExtensible
	{
		private IExtension extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public AllianceHallId HallId { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public LootBag NewStorageState { get; set; }
	}
}
