/*
 * Carries one campaign quest's definition as a protocol-buffer message: what it counts, its goal,
 * loot bag, repeat rules, ordering, localized text and unlock data. Goal, OptionalLocalization and
 * QuestTarget keep a nullable backing field plus ShouldSerialize and Reset methods. protobuf-net
 * consults these, so an unset value is left off the wire while its getter still returns a default.
 * Members marked IsRequired are always written. Fields this type does not know are kept in the
 * extension store.
 */
#region using

using System.Collections.Generic;
using ProtoBuf;
using BelneVo.Shared;

#endregion

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class CampaignQuestDescriptor : IExtensible
  {
    /// <summary>
    /// Takes its values from other member by member, so other must not be null. Members it does not
    /// assign, including the three collections, Army, QuestDescriptorId and CombatUnitKind, keep
    /// their type defaults, because the parameterless constructor is not run.
    /// </summary>
    public CampaignQuestDescriptor( CampaignQuestDescriptor other )
    {
      __pbn__Goal = other.__pbn__Goal;
      InventoryItemId = other.InventoryItemId;
      OrderPriority = other.OrderPriority;
      Building = other.Building;
      Repeated = other.Repeated;
      RepeatLimit = other.RepeatLimit;
      Research = other.Research;
      QuestKind = other.QuestKind;
      ProgressDelta = other.ProgressDelta;
      UnitType = other.UnitType;
      QuestKind = other.QuestKind;
      LootBagId = other.LootBagId;
      __pbn__QuestTarget = other.__pbn__QuestTarget;
      __pbn__OptionalLocalization = other.__pbn__OptionalLocalization;
    }
    /// <summary>
    /// Starts the collections empty rather than null, so a new descriptor can be filled without
    /// null checks.
    /// </summary>
    public CampaignQuestDescriptor()
    {
      BuildingPlaces = new int[0];
      UnlockButtons = new List< string >();
      Locales = new List<CampaignLocale>();
    }

    /// <summary>
    /// IsRequired makes protobuf-net write this member even when it holds the default 0.
    /// </summary>
    [ProtoMember( 1, IsRequired = true )]
    public int QuestKind { get; set; }

    [ProtoMember( 2 )]
    public InventoryItemId InventoryItemId { get; set; }

    [ProtoMember( 3 )]
    public BuildingWithLevel Building { get; set; }

    [ProtoMember( 4 )]
    public ResearchWithLevel Research { get; set; }

    [ProtoMember( 5 )]
    public CombatUnitType UnitType { get; set; }

    [ProtoMember( 6 )]
    public long Goal
    {
      // Reads 0 both when unset and when set to 0; only ShouldSerializeGoal tells the two apart.
      get { return __pbn__Goal.GetValueOrDefault(); }

      set { __pbn__Goal = value; }
    }

    /// <summary>
    /// protobuf-net asks this before writing field 6. After Goal = 0 it returns true and a 0 is
    /// sent; after ResetGoal it returns false and the field is omitted.
    /// </summary>
    public bool ShouldSerializeGoal()
    {
      return __pbn__Goal != null;
    }

    public void ResetGoal()
    {
      __pbn__Goal = null;
    }

    private long? __pbn__Goal;

    [ProtoMember( 7, IsRequired = true )]
    public int ProgressDelta { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public string LootBagId { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public bool Repeated { get; set; }

    [ProtoMember( 10, IsRequired = true )]
    public int OrderPriority { get; set; }

    [ProtoMember( 11 )]
    [System.ComponentModel.DefaultValue( "" )]
    public string OptionalLocalization
    {
      // A null backing value reads as "", and assigning null acts like ResetOptionalLocalization,
      // so the field is not sent.
      get { return __pbn__OptionalLocalization ?? ""; }

      set { __pbn__OptionalLocalization = value; }
    }

    public bool ShouldSerializeOptionalLocalization()
    {
      return __pbn__OptionalLocalization != null;
    }

    public void ResetOptionalLocalization()
    {
      __pbn__OptionalLocalization = null;
    }

    private string __pbn__OptionalLocalization;

    [ProtoMember( 12, IsRequired = true )]
    public int QuestDescriptorId { get; set; }

    [ProtoMember( 13, IsRequired = true )]
    public int CombatUnitKind { get; set; }

    [ProtoMember( 14 )]
    public int[] BuildingPlaces { get; set; }

    [ProtoMember( 15 )]
    public List<string> UnlockButtons { get; set; }

    [ProtoMember( 16 )]
    public List<CampaignLocale> Locales { get; set; }

    [ProtoMember( 17, IsRequired = true )]
    public int RepeatLimit { get; set; }

    [ProtoMember( 18 )]
    [System.ComponentModel.DefaultValue( "" )]
    public string QuestTarget
    {
      get { return __pbn__QuestTarget ?? ""; }

      set { __pbn__QuestTarget = value; }
    }

    public bool ShouldSerializeQuestTarget()
    {
      return __pbn__QuestTarget != null;
    }

    public void ResetQuestTarget()
    {
      __pbn__QuestTarget = null;
    }

    private string __pbn__QuestTarget;

    [ProtoMember( 19, IsRequired = true )]
    public ArmyState Army { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    /// <summary>
    /// Hands protobuf-net the store for unrecognised fields. With createIfMissing false it can
    /// return null when nothing has been stored.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
