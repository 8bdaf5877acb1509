/*
 * Protobuf contracts for inventory items: a bare string id, an id tagged with a CustomItemKind, an
 * id paired with an int count, and a list of start items that each carry a ulong count and an
 * ApplyImmediately flag. Every class implements IExtensible so that a message can be read and
 * written again without losing fields it doesn't declare.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
	[ProtoContract]
	public class InventoryItemId : IExtensible
	{
		/// <summary>
		/// Created lazily by Extensible.GetExtensionObject when createIfMissing is true, and holds
		/// any incoming fields whose tags aren't declared in this class.
		/// </summary>
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public string Id { get; set; }
	}

	[ProtoContract]
	public class CustomInventoryItem : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public CustomInventoryItem()
		{
			// Set before deserialization, so Nothing remains when the message has no tag 2.
			// Because the member is IsRequired, it is still written when it equals the enum
			// default.
			CustomItemKind = CustomItemKind.Nothing;
		}
		
		[ProtoMember(1, IsRequired = true)]
		public string Id { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public CustomItemKind CustomItemKind { get; set; }
	}
	
	[ProtoContract]
	public class InventoryItemIdWithCount : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public InventoryItemId InventoryItem { get; set; }

		/// <summary>
		/// Count is an int here and can be negative, unlike the ulong count in InventoryStartItem.
		/// </summary>
		[ProtoMember(2, IsRequired = true)]
		public int Count { get; set; }
	}

	[ProtoContract]
	public class InventoryStartItems : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		public InventoryStartItems()
		{
			// Created up front so Items is never null after construction. protobuf-net adds
			// incoming elements to this list, and an empty list writes nothing for tag 1.
			Items = new List<InventoryStartItem>();
		}

		[ProtoMember(1)]
		public List<InventoryStartItem> Items { get; set; }
	}

	[ProtoContract]
	public class InventoryStartItem : IExtensible
	{
		private IExtension extensionData;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true)]
		public string Itemid { get; set; }

		[ProtoMember(2, IsRequired = true)]
		public ulong Count { get; set; }

		[ProtoMember(3, IsRequired = true)]
		public bool ApplyImmediately { get; set; }
	}
}
