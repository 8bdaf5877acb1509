/*
 * Models a player's army: a modifier for one unit kind, a healing batch tied to a timer, and the
 * full army state, split into troops in the city, away, dead, training, wounded and healing. Every
 * list in UserArmyState is created in the constructor, so groups absent from a message read back
 * empty instead of null.
 */
namespace BelneVo.Flibustiers.Common.Api
{
  using System.Collections.Generic;
  using ProtoBuf;

  [ProtoContract]
  public class UnitKindModificator : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Kind defaults to Beasts, and because it is IsRequired it is written even if the caller never
    /// sets it.
    /// </summary>
    public UnitKindModificator() { Kind = CombatUnitKind.Beasts; }
    [ProtoMember(1, IsRequired = true)] public CombatUnitKind Kind { get; set; }
    [ProtoMember(2, IsRequired = true)] public long Modificator { get; set; }
  }

  [ProtoContract]
  public class AutoHealArmyData : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)] public TimerId TimerId { get; set; }
    /// <summary>
    /// Pairs a TimerId with the ArmyState being healed. UserArmyState holds these entries in
    /// HealingQueues.
    /// </summary>
    [ProtoMember(2, IsRequired = true)] public ArmyState InProgress { get; set; }
  }

  [ProtoContract]
  public class UserArmyState : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    public UserArmyState()
    {
      // protobuf-net adds entries it reads to an existing list, so merging into an instance that
      // already holds troops appends them rather than replacing them.
      CityTroops = new List<Troop>();
      OutOfCityTroops = new List<Troop>();
      OutOfCityDead = new List<Troop>();
      TrainQueue = new List<Troop>();
      BeastsTrainQueue = new List<Troop>();
      WoundedTroops = new List<Troop>();
      HealingQueues = new List<AutoHealArmyData>();
      DeadTroops = new List<Troop>();
      JointAttackTroops = new List<Troop>();
    }

    /// <summary>
    /// Tags are not in declaration order, and only the numbers matter on the wire. Moving a
    /// property is harmless, but renumbering one breaks existing data.
    /// </summary>
    [ProtoMember(1)] public List<Troop> CityTroops { get; set; }
    [ProtoMember(2)] public List<Troop> OutOfCityTroops { get; set; }
    [ProtoMember(9)] public List<Troop> OutOfCityDead { get; set; }
    [ProtoMember(3)] public List<Troop> TrainQueue { get; set; }
    [ProtoMember(4)] public List<Troop> BeastsTrainQueue { get; set; }
    [ProtoMember(5)] public List<Troop> WoundedTroops { get; set; }
    [ProtoMember(10)] public List<AutoHealArmyData> HealingQueues { get; set; }
    [ProtoMember(7)] public List<Troop> DeadTroops { get; set; }
    [ProtoMember(8)] public List<Troop> JointAttackTroops { get; set; }
  }
}
