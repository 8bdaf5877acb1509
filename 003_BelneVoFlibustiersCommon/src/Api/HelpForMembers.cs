/*
 * Covers alliance help requests: a member's own request tied to a TimerId, a fuller snapshot of a
 * request with its helper ids and the building or research it serves, list wrappers, a notice
 * naming who helped, and a count of available helps. Each type keeps unrecognised fields through
 * its extension object.
 */
namespace BelneVo.Flibustiers.Common.Api
{
  using System.Collections.Generic;
  using ProtoBuf;

  [ProtoContract]
  public class MyAllianceHelpEntry : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)] public TimerId TimerId { get; set; }
    [ProtoMember(2, IsRequired = true)] public AllianceHelpEntry AllianceHelpEntry { get; set; }
  }

  [ProtoContract]
  public class AllianceHelpEntryInternalSnap : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Helpers starts as an empty array, so a snapshot with no helpers reads back with Length 0
    /// rather than null.
    /// </summary>
    public AllianceHelpEntryInternalSnap() { Helpers = new long[0]; }
    [ProtoMember(1, IsRequired = true)] public AllianceHelpId HelpId { get; set; }
    [ProtoMember(2)] public long[] Helpers { get; set; }
    /// <summary>
    /// MaxHelps is sent as its own value. Nothing in this type limits the number of ids in Helpers
    /// to it.
    /// </summary>
    [ProtoMember(3, IsRequired = true)] public int MaxHelps { get; set; }
    [ProtoMember(4, IsRequired = true)] public TimerId HelpForTimer { get; set; }
    [ProtoMember(5, IsRequired = true)] public BuildingTypeWithCellId ForBuildingOnCell { get; set; }
    [ProtoMember(6, IsRequired = true)] public ResearchId ForResearch { get; set; }
    /// <summary>
    /// Inactive is written even when false, so a reader always gets an explicit value.
    /// </summary>
    [ProtoMember(7, IsRequired = true)] public bool Inactive { get; set; }
  }

  [ProtoContract]
  public class AllianceHelpEntryInternalSnapList : IExtensible
  {
    private IExtension extensionData;
    /// <summary>
    /// Null means IsNull was never set, which keeps tag 2 out of the output.
    /// </summary>
    private bool? isNull;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    public AllianceHelpEntryInternalSnapList() { List = new List<AllianceHelpEntryInternalSnap>(); }
    [ProtoMember(1)] public List<AllianceHelpEntryInternalSnap> List { get; set; }
    /// <summary>
    /// An empty List writes no bytes and reads back as an empty list, so IsNull is the only field
    /// here that can tell empty from absent. If IsNull is never set, the message holds only the
    /// entries. Setting it to true adds tag 2 even when List has entries, and the two are not
    /// checked against each other.
    /// </summary>
    [ProtoMember(2)] public bool IsNull { get { return isNull.GetValueOrDefault(); } set { isNull = value; } }
    public bool ShouldSerializeIsNull() { return isNull.HasValue; }
    public void ResetIsNull() { isNull = null; }
  }

  [ProtoContract]
  public class HelpReceivedNotification : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)] public string HelperName { get; set; }
    [ProtoMember(2, IsRequired = true)] public AllianceHelpId HelpId { get; set; }
    /// <summary>
    /// These two targets are not IsRequired, so a null one is left out of the message, and a
    /// receiver has to check for null before using it.
    /// </summary>
    [ProtoMember(3)] public ResearchId HelpedResearch { get; set; }
    [ProtoMember(4)] public BuildingTypeWithCellId HelpedBuilding { get; set; }
  }

  [ProtoContract]
  public class MyAllianceHelpList : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    public MyAllianceHelpList() { AllianceHelps = new List<MyAllianceHelpEntry>(); }
    [ProtoMember(1)] public List<MyAllianceHelpEntry> AllianceHelps { get; set; }
  }

  [ProtoContract]
  public class AllianceHelpsList : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    public AllianceHelpsList() { HelpRequests = new List<AllianceHelpEntry>(); }
    [ProtoMember(1)] public List<AllianceHelpEntry> HelpRequests { get; set; }
  }

  [ProtoContract]
  public class NumberOfAllianceHelpChangedNotification : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// A plain int with no bound in the contract. It is always written, so zero arrives as an
    /// explicit value.
    /// </summary>
    [ProtoMember(1, IsRequired = true)] public int AmountOfAvailableHelps { get; set; }
  }
}
