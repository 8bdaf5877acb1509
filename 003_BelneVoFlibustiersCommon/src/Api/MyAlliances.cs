/*
 * Carries alliance-level notifications and summaries: two signals with no payload, a subject and
 * body sent to every member, invite counts, the actions each role may take, and counters for the
 * alliance and for one user. Apart from the permissions list wrapper, every member is a plain
 * string or int, and every type keeps unrecognised fields through its extension object.
 */
namespace BelneVo.Flibustiers.Common.Api
{
  using ProtoBuf;

  /// <summary>
  /// Has no members, so the type alone is the message. With no extension data it serializes to zero
  /// bytes.
  /// </summary>
  [ProtoContract]
  public class MyAllianceInfoUpdatedNotification : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }
  }

  /// <summary>
  /// Also has no payload, so none of the wall contents travel with it.
  /// </summary>
  [ProtoContract]
  public class AllianceMessageWallChangedNotification : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }
  }

  [ProtoContract]
  public class AllianceMessageToAllMembers : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Both strings are IsRequired, so each is written even when it is empty.
    /// </summary>
    [ProtoMember(1, IsRequired = true)] public string MessageSubject { get; set; }
    [ProtoMember(2, IsRequired = true)] public string MessageBody { get; set; }
  }

  [ProtoContract]
  public class AmountOfAllianceInvitesChangedNotification : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)] public int Incoming { get; set; }
    [ProtoMember(2, IsRequired = true)] public int Outgoing { get; set; }
  }

  [ProtoContract]
  public class AllianceRolePermissions : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// AllowedAction starts empty, so a role with no permitted actions reads back as a zero-length
    /// array, not null.
    /// </summary>
    public AllianceRolePermissions() { AllowedAction = new int[0]; }
    /// <summary>
    /// MemberRole and the entries of AllowedAction are raw ints. This contract ties them to no
    /// enum, so sender and receiver must agree on the numbering.
    /// </summary>
    [ProtoMember(1, IsRequired = true)] public int MemberRole { get; set; }
    [ProtoMember(2)] public int[] AllowedAction { get; set; }
  }

  [ProtoContract]
  public class AllianceRolePermissionsList : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// The list type is fully qualified because this file has no using directive for
    /// System.Collections.Generic.
    /// </summary>
    public AllianceRolePermissionsList() { List = new System.Collections.Generic.List<AllianceRolePermissions>(); }
    [ProtoMember(1)] public System.Collections.Generic.List<AllianceRolePermissions> List { get; set; }
  }

  [ProtoContract]
  public class AllianceNumberTips : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// All four counts are always written, so a zero still reaches the reader explicitly.
    /// </summary>
    [ProtoMember(1, IsRequired = true)] public int NumberOfAllianceHelps { get; set; }
    [ProtoMember(2, IsRequired = true)] public int NumberOfActiveJointAttacks { get; set; }
    [ProtoMember(3, IsRequired = true)] public int NumberOfIncomingSubmissions { get; set; }
    [ProtoMember(4, IsRequired = true)] public int NumberOfOutgoingInvites { get; set; }
  }

  [ProtoContract]
  public class UserSubmissionNumberTips : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)] public int NumberOfInvites { get; set; }
    [ProtoMember(2, IsRequired = true)] public int NumberOfRequests { get; set; }
  }
}
