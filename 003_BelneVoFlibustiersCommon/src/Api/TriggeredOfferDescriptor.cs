/*
 * Defines protobuf-net message contracts for triggered offers: a list wraps descriptors, and each
 * descriptor holds trigger type, lifetime, bank bundle type and a list of details. Each class
 * keeps an extension object, so fields it does not declare, read from the wire, are kept for
 * reserialization. Constructors create the lists so callers can add items without null checks.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class TriggeredOfferDetail : IExtensible
  {
    private IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }

    /// <summary>
    /// IsRequired makes protobuf-net write these fields even when they hold a default value such as
    /// 0.
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    public string LootContainerId { get; set; }
    
    [ProtoMember(2, IsRequired = true)]
    public int FreeGold { get; set; }

    [ProtoMember(3, IsRequired = true)]
    public int ProfitPercent { get; set; }

    [ProtoMember(4, IsRequired = true)]
    public int Multiplier { get; set; }

    [ProtoMember(5, IsRequired = true)]
    public int MinCitadelLevel { get; set; }

    [ProtoMember(6, IsRequired = true)]
    public int MaxCitadelLevel { get; set; }

    [ProtoMember(7, IsRequired = true)]
    public int EstimatedPriceBase { get; set; }
  }

  [ProtoContract]
  public class TriggeredOfferDescriptor : IExtensible
  {
    public TriggeredOfferDescriptor()
    {
      Details = new List<TriggeredOfferDetail>();
    }

    /// <summary>
    /// Stays null until protobuf-net asks for it with createIfMissing set to true.
    /// </summary>
    private IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }

    [ProtoMember(1, IsRequired = true)]
    public TriggeredOfferType TriggerType { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public int Lifetime { get; set; }

    [ProtoMember(3, IsRequired = true)]
    public BankBundleType2 BankBundleType { get; set; }

    /// <summary>
    /// An empty Details list writes nothing, so it reads back as the empty list from the
    /// constructor.
    /// </summary>
    [ProtoMember(4)]
    public List<TriggeredOfferDetail> Details { get; set; }
  }

  [ProtoContract]
  public class TriggeredOfferDescriptorsList : IExtensible
  {
    public TriggeredOfferDescriptorsList()
    {
      this.Descriptors = new List<TriggeredOfferDescriptor>();
    }

    private IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }

    [ProtoMember(1)]
    public List<TriggeredOfferDescriptor> Descriptors { get; set; }
  }
}
