/*
 * Defines the alliance shop and loyalty-point contracts: shop items priced in prestige and loyalty
 * points, daily help points set against a limit, the points each alliance action awards with a
 * per-day limit, and per-action earning limits, each with a list wrapper. Amounts and prices are
 * ulong, so none can be negative, and action kinds are raw ints.
 */
namespace BelneVo.Flibustiers.Common.Api
{
  using System.Collections.Generic;
  using ProtoBuf;

  [ProtoContract]
  public class AllianceShopItems : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Each list wrapper here creates its list in the constructor, so an empty shop reads back with
    /// Items.Count equal to 0.
    /// </summary>
    public AllianceShopItems() { Items = new List<AllianceShopItem>(); }
    [ProtoMember(1)] public List<AllianceShopItem> Items { get; set; }
  }

  [ProtoContract]
  public class AllianceShopItem : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)] public string ItemId { get; set; }
    /// <summary>
    /// IsLimited and Quantity travel as separate fields, and nothing in this type links the two.
    /// </summary>
    [ProtoMember(2, IsRequired = true)] public bool IsLimited { get; set; }
    [ProtoMember(3, IsRequired = true)] public ulong Quantity { get; set; }
    /// <summary>
    /// Because each price is IsRequired, a price of 0 is still written explicitly.
    /// </summary>
    [ProtoMember(4, IsRequired = true)] public ulong PrestigePointsPrice { get; set; }
    [ProtoMember(5, IsRequired = true)] public ulong LoyaltyPointsPrice { get; set; }
  }

  [ProtoContract]
  public class DailyHelpLoyaltyPoints : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Amount and Limit are independent unsigned values. The contract does not enforce that Amount
    /// stays at or below Limit.
    /// </summary>
    [ProtoMember(1, IsRequired = true)] public ulong Amount { get; set; }
    [ProtoMember(2, IsRequired = true)] public ulong Limit { get; set; }
  }

  [ProtoContract]
  public class AllianceActionPoint : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// AllianceActionType is a raw int that also appears in EarningLoyaltyPointsLimitation. Each
    /// entry pairs it with both point rewards and a LimitedQuantity cap.
    /// </summary>
    [ProtoMember(1, IsRequired = true)] public int AllianceActionType { get; set; }
    [ProtoMember(2, IsRequired = true)] public ulong LoyaltyPoints { get; set; }
    [ProtoMember(3, IsRequired = true)] public ulong PrestigePoints { get; set; }
    [ProtoMember(4, IsRequired = true)] public LimitedQuantity LimitPerDay { get; set; }
  }

  [ProtoContract]
  public class AllianceActionPointsList : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    public AllianceActionPointsList() { AllianceActionPoints = new List<AllianceActionPoint>(); }
    [ProtoMember(1)] public List<AllianceActionPoint> AllianceActionPoints { get; set; }
  }

  [ProtoContract]
  public class EarningLoyaltyPointsLimitation : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)] public int AllianceActionType { get; set; }
    [ProtoMember(2, IsRequired = true)] public LimitedQuantity LimitedQuantity { get; set; }
  }

  [ProtoContract]
  public class EarningLoyaltyPointsLimitationList : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    public EarningLoyaltyPointsLimitationList() { this.Limitations = new List<EarningLoyaltyPointsLimitation>(); }
    [ProtoMember(1)] public List<EarningLoyaltyPointsLimitation> Limitations { get; set; }
  }
}
