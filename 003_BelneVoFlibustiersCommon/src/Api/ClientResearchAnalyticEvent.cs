/*
 * Reports a research action from the client with the same set of timers, currency, captain level,
 * depositor flag and balance version as the building event. Research is named by two strings
 * instead of a building id and level. All members are required.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientResearchAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    [ProtoMember( 1, IsRequired = true )]
    public string ResearchId { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public string ResearchCategory { get; set; }

    [ProtoMember( 3, IsRequired = true )]
    public int HardCurrency { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public int ConfigTimer { get; set; }

    /// <summary>
    /// The five SavingTime members here take tags 5–9, while the building event uses 6–10, so the
    /// same name has a different tag in each message.
    /// </summary>
    [ProtoMember( 5, IsRequired = true )]
    public int SavingTimeFree { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public int SavingTimeResearch { get; set; }

    [ProtoMember( 7, IsRequired = true )]
    public int SavingTimeScroll { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public int SavingTimeClan { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public int SavingTimeVip { get; set; }

    [ProtoMember( 10, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 11, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 12, IsRequired = true )]
    public string BalanceVersion { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
