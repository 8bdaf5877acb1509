/*
 * Describes reinforcement armies sent between players: a notification naming one reinforcement and
 * its update kind, an entry with the owner's details, a variant with only the owner id plus
 * CurrentTicks, list wrappers for both, and an id paired with a count. Both entry types keep
 * IsParticipantOfJointAttack in a nullable field, so an unset flag is left out of the output
 * instead of being written as false.
 */
namespace BelneVo.Flibustiers.Common.Api
{
  using System.Collections.Generic;
  using ProtoBuf;

  [ProtoContract]
  public class ReinforcementNotification : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Action is IsRequired, so it is always written. If the caller never sets it, the notification
    /// goes out as ReinforcementArrived.
    /// </summary>
    public ReinforcementNotification() { Action = ReinforcementUpdateActionKind.ReinforcementArrived; }

    [ProtoMember(1, IsRequired = true)] public MarchId ReinforcementId { get; set; }
    [ProtoMember(2, IsRequired = true)] public ReinforcementUpdateActionKind Action { get; set; }

    // maybe null
    [ProtoMember(3)] public ReinforcementEntry Data { get; set; }
  }

  [ProtoContract]
  public class ReinforcementEntry : IExtensible
  {
    private IExtension extensionData;
    private bool? isParticipantOfJointAttack;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)] public ArmyState Army { get; set; }
    [ProtoMember(2, IsRequired = true)] public UserInfoCropped OwnerInfo { get; set; }
    [ProtoMember(3, IsRequired = true)] public HeroInfo HeroInfo { get; set; }
    [ProtoMember(4, IsRequired = true)] public MarchId ReinforcementId { get; set; }
    /// <summary>
    /// A new entry has the backing field null, so the getter returns false and
    /// ShouldSerializeIsParticipantOfJointAttack returns false, which keeps tag 5 out. Setting the
    /// flag to false writes it explicitly. A read that finds no tag 5 leaves the field null, so
    /// serializing the object again omits it once more.
    /// </summary>
    [ProtoMember(5)] public bool IsParticipantOfJointAttack { get { return isParticipantOfJointAttack.GetValueOrDefault(); } set { isParticipantOfJointAttack = value; } }
    public bool ShouldSerializeIsParticipantOfJointAttack() { return isParticipantOfJointAttack.HasValue; }
    /// <summary>
    /// Puts the flag back into its unset state, so the next write drops tag 5.
    /// </summary>
    public void ResetIsParticipantOfJointAttack() { isParticipantOfJointAttack = null; }
  }

  [ProtoContract]
  public class ReinforcementsList : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Creating the list here keeps Reinforcements non-null after reading a message with no
    /// entries.
    /// </summary>
    public ReinforcementsList() { Reinforcements = new List<ReinforcementEntry>(); }
    [ProtoMember(1)] public List<ReinforcementEntry> Reinforcements { get; set; }
  }

  /// <summary>
  /// Uses the same tags 1, 3, 4 and 5 as ReinforcementEntry, but tag 2 here is a plain long instead
  /// of a nested UserInfoCropped, so a message of one type cannot be read as the other.
  /// </summary>
  [ProtoContract]
  public class ReinforcementData : IExtensible
  {
    private IExtension extensionData;
    private bool? isParticipantOfJointAttack;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)]
    public ArmyState Army { get; set; }
    [ProtoMember(2, IsRequired = true)]
    public long OwnerId { get; set; }
    [ProtoMember(3, IsRequired = true)]
    public HeroInfo HeroInfo { get; set; }
    [ProtoMember(4, IsRequired = true)]
    public MarchId ReinforcementId { get; set; }
    [ProtoMember(5)]
    public bool IsParticipantOfJointAttack { get { return isParticipantOfJointAttack.GetValueOrDefault(); } set { isParticipantOfJointAttack = value; } }
    public bool ShouldSerializeIsParticipantOfJointAttack() { return isParticipantOfJointAttack.HasValue; }
    public void ResetIsParticipantOfJointAttack() { isParticipantOfJointAttack = null; }
    /// <summary>
    /// Tag 6 exists only on this variant, and IsRequired writes it even when it is zero.
    /// </summary>
    [ProtoMember(6, IsRequired = true)]
    public long CurrentTicks { get; set; }
  }

  [ProtoContract]
  public class ReinforcementsDataList : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    public ReinforcementsDataList() { Reinforcements = new List<ReinforcementData>(); }
    [ProtoMember(1)] public List<ReinforcementData> Reinforcements { get; set; }
  }

  [ProtoContract]
  public class MovingParticipantsTuple : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Count is unsigned, so it cannot be negative, and both members are always written.
    /// </summary>
    [ProtoMember(1, IsRequired = true)] public MarchId Id { get; set; }
    [ProtoMember(2, IsRequired = true)] public ulong Count { get; set; }
  }
}
