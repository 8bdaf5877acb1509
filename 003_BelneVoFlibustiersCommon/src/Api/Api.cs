/*
 * Defines the message contracts that client and server serialize with protobuf-net to exchange
 * game data. They cover static tables (constants, materials, recipes, equipment, sets, daily quest
 * types, chest odds) and per-player state such as the craft queue, inventory deltas and daily
 * quests. Each list class wraps one repeated member, so a whole table travels as a single message,
 * and container types nest item types by reference; for example, CraftQueueChangeNotification
 * carries a CraftQueue, which can carry an EquipmentItem. Every class implements IExtensible and
 * keeps fields it does not declare in a private extension slot, so they survive a
 * deserialize/serialize round trip. The numbers in ProtoMember attributes are wire tags and must
 * match on both sides.
 */
namespace BelneVo.Flibustiers.Common.Api
{
  using global::System;

   /// <summary>
   /// Reads and writes a custom int option stored as extension field 50005 on a ServiceOptions
   /// message. Both methods must use the same field number, or a written value cannot be read back.
   /// </summary>
   public static class Extensions
   {
     /// <summary>
     /// Returns 0 for a null obj without calling into protobuf-net. Otherwise it reads field 50005
     /// as an int from the message's extension data.
     /// </summary>
     public static int Getnotify_service_option(this global::google.protobuf.ServiceOptions obj)
     {
       return null == obj ? default(int) : ProtoBuf.Extensible.GetValue<int>(obj, 50005);
     }

     /// <summary>
     /// Uses AppendValue, which adds an entry to the extension data instead of replacing one.
     /// Calling this twice therefore leaves two entries for field 50005, and a single-int read sees
     /// the last one, following protobuf's rule for repeated scalar fields.
     /// </summary>
     public static void Setnotify_service_option(this global::google.protobuf.ServiceOptions obj, int value)
     {
       ProtoBuf.Extensible.AppendValue<int>(obj, 50005, value);
     }

   }

  /// <summary>
  /// One setting as a string key/value pair. Both members are IsRequired, so protobuf-net writes
  /// them even when empty. Any parsing of Value into a number or other type is left to the reader.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class GeneralConstDescriptor : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string Key { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public string Value { get; set; }


    /// <summary>
    /// Holds fields whose tags this class does not declare. It stays null until GetExtensionObject
    /// is called with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Implemented explicitly, so the extension data is reachable only through an IExtensible
    /// reference. Passing the field by ref lets the helper create the extension object and store it
    /// here on first use.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Carries the whole constants table as one message. Duplicate keys are not rejected, so a
  /// consumer building a dictionary from List must decide how to handle them.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ConstsList : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Creating the list here means List is not null after construction, and deserialized items are
    /// added to it. An empty list writes nothing on the wire, so an empty table and an absent one
    /// look the same to the receiver.
    /// </summary>
    public ConstsList()
    {
      List = new global::System.Collections.Generic.List<GeneralConstDescriptor>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<GeneralConstDescriptor> List { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Describes one material and its per-level entries. MaxLevel and Levels.Count are separate
  /// values that nothing here keeps in step; MaxLevel 5 can arrive with only three Levels entries.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class MaterialDescriptor : global::ProtoBuf.IExtensible
  {
    public MaterialDescriptor()
    {
      Levels = new global::System.Collections.Generic.List<MaterialLevelDescriptor>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string CroppedId { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public int MaxLevel { get; set; }

    /// <summary>
    /// Entries arrive in list order, but each one carries its own Level. Lookups by level should
    /// match on that member rather than on the list index.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3)]
    public global::System.Collections.Generic.List<MaterialLevelDescriptor> Levels { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Pairs one level number of a material with an Id string for that level. Both are required, so
  /// level 0 and an empty Id are still written.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class MaterialLevelDescriptor : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int Level { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public string Id { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Wraps all material descriptors in one message. As with the other list types, the constructor
  /// creates the list, so an empty message yields an empty list rather than null.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class MaterialDescriptorList : global::ProtoBuf.IExtensible
  {
    public MaterialDescriptorList()
    {
      MaterialDescriptors = new global::System.Collections.Generic.List<MaterialDescriptor>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<MaterialDescriptor> MaterialDescriptors { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Links an equipment descriptor, by EquipmentDescriptorCroppedId, to its ingredients, hero level
  /// gate and costs. The cost members mix integer types: SilverAmountRequirement and
  /// InstantCraftGoldPrice are signed long, while CraftTimeInSecs is ulong, so arithmetic combining
  /// them needs explicit casts.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class CraftRecipeDescriptor : global::ProtoBuf.IExtensible
  {
    public CraftRecipeDescriptor()
    {
      CroppedIngredientIds = new global::System.Collections.Generic.List<string>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string EquipmentDescriptorCroppedId { get; set; }

    /// <summary>
    /// Repeated strings keep their order and duplicates. An ingredient listed twice is still listed
    /// twice after a round trip.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<string> CroppedIngredientIds { get; set; }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
    public int HeroLevelRequirement { get; set; }

    [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
    public long SilverAmountRequirement { get; set; }

    /// <summary>
    /// An unsigned count of seconds. Because the member is required, a value of 0 is still written
    /// rather than dropped as a default.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = true)]
    public ulong CraftTimeInSecs { get; set; }

    [global::ProtoBuf.ProtoMember(6, IsRequired = true)]
    public long InstantCraftGoldPrice { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  [global::ProtoBuf.ProtoContract()]
  public class CraftRecipeDescriptorList : global::ProtoBuf.IExtensible
  {
    public CraftRecipeDescriptorList()
    {
      CraftRecipeDescriptors = new global::System.Collections.Generic.List<CraftRecipeDescriptor>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<CraftRecipeDescriptor> CraftRecipeDescriptors { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// A craft request filled in by the sender. EquipmentDescriptorCroppedId names what to craft and
  /// Ingredients lists the chosen ingredient strings.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class FilledCraftRequest : global::ProtoBuf.IExtensible
  {
    public FilledCraftRequest()
    {
      Ingredients = new global::System.Collections.Generic.List<string>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string EquipmentDescriptorCroppedId { get; set; }

    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<string> Ingredients { get; set; }

    /// <summary>
    /// Not marked required, so it is null when unset and simply left off the wire; readers must
    /// null-check it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3)]
    public EquipmentItemUid EquipmentItemUid { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Wraps a single Id string in its own message type, so it can be sent or nested wherever a
  /// message rather than a bare string is expected.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class MaterialId : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string Id { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Snapshot of the crafting queue. All four members are optional, so a queue with nothing
  /// assigned serializes to an empty message.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class CraftQueue : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// An optional string with presence tracking. The getter turns an unset value into "", so
    /// callers must use ShouldSerializeCraftingEquipment to tell an unset value from an explicit
    /// empty string.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1)]
    [global::System.ComponentModel.DefaultValue("")]
    public string CraftingEquipment
    {
      get { return __pbn__CraftingEquipment ?? ""; }
      set { __pbn__CraftingEquipment = value; }
    }
    /// <summary>
    /// protobuf-net calls this, by its naming convention, to decide whether to write member 1. It
    /// returns true for any non-null value, including "", so assigning "" still puts the field on
    /// the wire.
    /// </summary>
    public bool ShouldSerializeCraftingEquipment()
    {
      return __pbn__CraftingEquipment != null;
    }
    /// <summary>
    /// Returns the member to the unset state. Afterwards the getter still yields "", but
    /// ShouldSerializeCraftingEquipment returns false and nothing is written.
    /// </summary>
    public void ResetCraftingEquipment()
    {
      __pbn__CraftingEquipment = null;
    }
    /// <summary>
    /// Null here means unset. This field, not the getter's "" fallback, is what decides
    /// serialization.
    /// </summary>
    private string __pbn__CraftingEquipment;

    /// <summary>
    /// Nested messages have no constructor default, so CraftingTimer, CraftedFrom and
    /// CraftedFromItem remain null after deserialization when absent from the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public TimerId CraftingTimer { get; set; }

    [global::ProtoBuf.ProtoMember(3)]
    public LootBag CraftedFrom { get; set; }

    [global::ProtoBuf.ProtoMember(4)]
    public EquipmentItem CraftedFromItem { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Pushes the new CraftQueue state together with an optional CraftedEquipment string. That string
  /// follows the same unset-versus-"" pattern as CraftQueue.CraftingEquipment.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class CraftQueueChangeNotification : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public CraftQueue Queue { get; set; }

    [global::ProtoBuf.ProtoMember(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string CraftedEquipment
    {
      get { return __pbn__CraftedEquipment ?? ""; }
      set { __pbn__CraftedEquipment = value; }
    }
    /// <summary>
    /// True once any value, including "", has been assigned. ResetCraftedEquipment is the only way
    /// back to the unset state.
    /// </summary>
    public bool ShouldSerializeCraftedEquipment()
    {
      return __pbn__CraftedEquipment != null;
    }
    public void ResetCraftedEquipment()
    {
      __pbn__CraftedEquipment = null;
    }
    private string __pbn__CraftedEquipment;


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Per-level data for one equipment item. EquipmentId is required, EquipmentSetWithLevelId is an
  /// optional string with presence tracking, and ProvidedBoosts holds the SimpleBoostValue entries
  /// for that level.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class EquipmentLevelDescriptor : global::ProtoBuf.IExtensible
  {
    public EquipmentLevelDescriptor()
    {
      ProvidedBoosts = new global::System.Collections.Generic.List<SimpleBoostValue>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string EquipmentId { get; set; }

    [global::ProtoBuf.ProtoMember(2)]
    [global::System.ComponentModel.DefaultValue("")]
    public string EquipmentSetWithLevelId
    {
      get { return __pbn__EquipmentSetWithLevelId ?? ""; }
      set { __pbn__EquipmentSetWithLevelId = value; }
    }
    /// <summary>
    /// Lets protobuf-net skip member 2 when the id was never assigned. The getter alone cannot show
    /// this, because it returns "" in both cases.
    /// </summary>
    public bool ShouldSerializeEquipmentSetWithLevelId()
    {
      return __pbn__EquipmentSetWithLevelId != null;
    }
    public void ResetEquipmentSetWithLevelId()
    {
      __pbn__EquipmentSetWithLevelId = null;
    }
    private string __pbn__EquipmentSetWithLevelId;

    [global::ProtoBuf.ProtoMember(3)]
    public global::System.Collections.Generic.List<SimpleBoostValue> ProvidedBoosts { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Static description of one equipment type: its slot, level table, set reference, tier and
  /// whether it can be crafted. As with materials, MaxLevel and Levels.Count are not checked
  /// against each other.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class EquipmentDescriptor : global::ProtoBuf.IExtensible
  {
    public EquipmentDescriptor()
    {
      // Presets the slot to WeaponRightArmSlot. Because EquipmentSlot is required it is always
      // written, so a descriptor whose slot is never assigned reaches the receiver with that slot
      // rather than as missing.
      this.EquipmentSlot = BelneVo.Flibustiers.Common.Api.EquipmentSlot.WeaponRightArmSlot;
      Levels = new global::System.Collections.Generic.List<EquipmentLevelDescriptor>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string CroppedId { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public EquipmentSlot EquipmentSlot { get; set; }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
    public int MaxLevel { get; set; }

    [global::ProtoBuf.ProtoMember(4)]
    public global::System.Collections.Generic.List<EquipmentLevelDescriptor> Levels { get; set; }

    [global::ProtoBuf.ProtoMember(5, IsRequired = true)]
    public string CroppedSetId { get; set; }

    [global::ProtoBuf.ProtoMember(6, IsRequired = true)]
    public int Tier { get; set; }

    /// <summary>
    /// A required bool, so false is sent explicitly instead of being dropped as a default.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = true)]
    public bool CanCraft { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  [global::ProtoBuf.ProtoContract()]
  public class EquipmentDescriptorList : global::ProtoBuf.IExtensible
  {
    public EquipmentDescriptorList()
    {
      this.Descriptors = new global::System.Collections.Generic.List<EquipmentDescriptor>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<EquipmentDescriptor> Descriptors { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// The member named EquipmentItem holds a list of items despite its singular name. The
  /// constructor creates that list, so it is not null after construction.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class EquipmentItems : global::ProtoBuf.IExtensible
  {
    public EquipmentItems()
    {
      this.EquipmentItem = new global::System.Collections.Generic.List<EquipmentItem>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<EquipmentItem> EquipmentItem { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Pairs a slot with the uid of the item placed in it. Both members are required, so the pair
  /// always travels together.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class EquipmentSlotWithItem : global::ProtoBuf.IExtensible
  {
    public EquipmentSlotWithItem()
    {
      // Like EquipmentDescriptor, this starts at WeaponRightArmSlot, so any other slot must be
      // assigned explicitly before sending.
      this.EquipmentSlot = BelneVo.Flibustiers.Common.Api.EquipmentSlot.WeaponRightArmSlot;
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public EquipmentSlot EquipmentSlot { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public EquipmentItemUid EquipmentItemUid { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// One inventory change: the full EquipmentItem plus the EquipmentAction applied to it.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class EquipmentItemDelta : global::ProtoBuf.IExtensible
  {
    public EquipmentItemDelta()
    {
      // Action starts as Equipped. A delta created without assigning Action reports Equipped, and
      // because Action is required that value is sent.
      Action = EquipmentAction.Equipped;
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public EquipmentItem Item { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public EquipmentAction Action { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// A batch of item changes. Entries keep the order in which they were added, which matters when
  /// the same item appears in more than one delta.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class EquipmentInventoryDelta : global::ProtoBuf.IExtensible
  {
    public EquipmentInventoryDelta()
    {
      Delta = new global::System.Collections.Generic.List<EquipmentItemDelta>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<EquipmentItemDelta> Delta { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Static description of an equipment set. It holds a tier, per-level boost entries, the ids of
  /// its equipment components and a craftable flag.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class SetDescriptor : global::ProtoBuf.IExtensible
  {
    public SetDescriptor()
    {
      Levels = new global::System.Collections.Generic.List<SetLevelDescriptor>();
      // Both lists are created here, so a set with no levels or no components deserializes to
      // empty lists rather than nulls.
      EquipmentComponentsCroppedIds = new global::System.Collections.Generic.List<string>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string CroppedId { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public int Tier { get; set; }

    [global::ProtoBuf.ProtoMember(3)]
    public global::System.Collections.Generic.List<SetLevelDescriptor> Levels { get; set; }

    /// <summary>
    /// Repeated strings keep order and duplicates. No check here ties them to CroppedId values in
    /// an EquipmentDescriptorList.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4)]
    public global::System.Collections.Generic.List<string> EquipmentComponentsCroppedIds { get; set; }

    [global::ProtoBuf.ProtoMember(5, IsRequired = true)]
    public bool CanCraft { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Boosts granted at one set level. Unlike MaterialLevelDescriptor it has no numeric level
  /// member; SetId is its only identifier.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class SetLevelDescriptor : global::ProtoBuf.IExtensible
  {
    public SetLevelDescriptor()
    {
      ProvidedBoosts = new global::System.Collections.Generic.List<SimpleBoostValue>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string SetId { get; set; }

    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<SimpleBoostValue> ProvidedBoosts { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Wraps all set descriptors in one message, with the list created up front like the other table
  /// types.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class SetDescriptorList : global::ProtoBuf.IExtensible
  {
    public SetDescriptorList()
    {
      this.Descriptors = new global::System.Collections.Generic.List<SetDescriptor>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<SetDescriptor> Descriptors { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Rules for one rarity of daily quest: DropChance, MaxInPool, a TimeMin/TimeMax range and a
  /// LootId. Nothing here keeps TimeMin at or below TimeMax or bounds DropChance, so consumers have
  /// to check those ranges themselves.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class DailyQuestTypeDescriptor : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public ItemRarityKind RarityType { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public int DropChance { get; set; }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
    public int MaxInPool { get; set; }

    [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
    public int TimeMin { get; set; }

    [global::ProtoBuf.ProtoMember(5, IsRequired = true)]
    public int TimeMax { get; set; }

    [global::ProtoBuf.ProtoMember(6, IsRequired = true)]
    public string LootId { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Carries the daily quest type table. It may hold several entries with the same RarityType,
  /// because nothing here enforces uniqueness.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class DailyQuestTypeDescriptorList : global::ProtoBuf.IExtensible
  {
    public DailyQuestTypeDescriptorList()
    {
      this.Descriptors = new global::System.Collections.Generic.List<DailyQuestTypeDescriptor>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<DailyQuestTypeDescriptor> Descriptors { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// State of one daily quest given to a player: its rarity, id, reward LootBag, duration, optional
  /// timer, state, localization key and kind.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class DailyQuestInfo : global::ProtoBuf.IExtensible
  {
    public DailyQuestInfo()
    {
      // Defaults the state to QuestAvailableState and the kind to UserQuest. Both members are
      // required, so these defaults are sent unless overwritten.
      QuestState = DailyQuestState.QuestAvailableState;
      QuestKind = DailyQuestKind.UserQuest;
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public ItemRarityKind QuestRarity { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public DailyQuestId QuestId { get; set; }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
    public LootBag RewardContainer { get; set; }

    /// <summary>
    /// The duration is unsigned and kept separately from TimerId, so it is still known when no
    /// timer is attached.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
    public ulong DurationInSeconds { get; set; }

    /// <summary>
    /// The only optional member of this class. It is null when the sender attached no timer, so
    /// readers must null-check it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5)]
    public TimerId TimerId { get; set; }

    [global::ProtoBuf.ProtoMember(6, IsRequired = true)]
    public DailyQuestState QuestState { get; set; }

    [global::ProtoBuf.ProtoMember(7, IsRequired = true)]
    public string LocalizationKey { get; set; }

    [global::ProtoBuf.ProtoMember(8, IsRequired = true)]
    public DailyQuestKind QuestKind { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Holds a player's current daily quests together with a required ResetTime. The Quests list is
  /// created in the constructor, so an empty container still exposes an empty list.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class DailyQuestContainer : global::ProtoBuf.IExtensible
  {
    public DailyQuestContainer()
    {
      Quests = new global::System.Collections.Generic.List<DailyQuestInfo>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public long ResetTime { get; set; }

    [global::ProtoBuf.ProtoMember(2)]
    public global::System.Collections.Generic.List<DailyQuestInfo> Quests { get; set; }

    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// One rarity outcome of a chest spin: a double Probability paired with an int RarityLevel.
  /// Nothing here normalizes the entries of a list, so whether they sum to 1 is up to whoever fills
  /// them.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestSpinProbability : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public double Probability { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public int RarityLevel { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Cost and odds for one spin, keyed by SpinNumber. For example, SpinNumber 3 carries its own
  /// SpinCost and a ProbabilityList of rarity odds.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestSpinChars : global::ProtoBuf.IExtensible
  {
    public ChestSpinChars()
    {
      ProbabilityList = new global::System.Collections.Generic.List<ChestSpinProbability>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int SpinNumber { get; set; }

    /// <summary>
    /// SpinCost is ulong, so subtracting it from a signed balance needs a cast and a check that the
    /// result stays non-negative.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public ulong SpinCost { get; set; }

    [global::ProtoBuf.ProtoMember(3)]
    public global::System.Collections.Generic.List<ChestSpinProbability> ProbabilityList { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// The full spin table. Lookups by spin number must match on SpinNumber, because list position is
  /// not tied to it.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestSpinCharsList : global::ProtoBuf.IExtensible
  {
    public ChestSpinCharsList()
    {
      List = new global::System.Collections.Generic.List<ChestSpinChars>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<ChestSpinChars> List { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// One price pool outcome with its probability. PricePool is ulong and required, so a pool of 0
  /// is still written.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestPricePoolProbability : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public double Probability { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public ulong PricePool { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Odds for a chest of a given ChestRarity. EquipmentProbability is a separate double from
  /// PricePoolProbabilityList, and the code keeps no relation between the two.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestPricePoolChars : global::ProtoBuf.IExtensible
  {
    public ChestPricePoolChars()
    {
      PricePoolProbabilityList = new global::System.Collections.Generic.List<ChestPricePoolProbability>();
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public int ChestRarity { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public double EquipmentProbability { get; set; }

    [global::ProtoBuf.ProtoMember(3)]
    public global::System.Collections.Generic.List<ChestPricePoolProbability> PricePoolProbabilityList { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// The price pool table for all chest rarities. Duplicate ChestRarity values are not rejected.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestPricePoolCharsList : global::ProtoBuf.IExtensible
  {
    public ChestPricePoolCharsList()
    {
      List = new global::System.Collections.Generic.List<ChestPricePoolChars>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<ChestPricePoolChars> List { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Price of one chest content item, keyed by its ItemId string. Both members are required.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestContentPrice : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string ItemId { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public ulong Price { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// Wraps the chest content price entries. Order and duplicates are kept on the wire, so the
  /// consumer decides which entry wins for a repeated ItemId.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestContentPriceList : global::ProtoBuf.IExtensible
  {
    public ChestContentPriceList()
    {
      List = new global::System.Collections.Generic.List<ChestContentPrice>();
    }

    [global::ProtoBuf.ProtoMember(1)]
    public global::System.Collections.Generic.List<ChestContentPrice> List { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

  /// <summary>
  /// An item id with a ulong TotalCount. Because the count is required, a count of 0 is still
  /// written rather than left off.
  /// </summary>
  [global::ProtoBuf.ProtoContract()]
  public class ChestAvailableItem : global::ProtoBuf.IExtensible
  {
    [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
    public string ItemId { get; set; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
    public ulong TotalCount { get; set; }


    private global::ProtoBuf.IExtension __pbn__extensionData;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
  }

}
