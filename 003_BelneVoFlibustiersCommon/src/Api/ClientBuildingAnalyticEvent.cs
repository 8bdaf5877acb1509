/*
 * Reports a building action from the client as a protocol-buffer message. It carries the building
 * and level, a hard-currency amount, a config timer, five saving-time figures, and the player's
 * captain level, depositor flag and balance version. Every member is required, so each is written
 * even when zero.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientBuildingAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    /// <summary>
    /// Declared first but on wire tag 14. Only the tag identifies the field, and no member here
    /// uses tag 1.
    /// </summary>
    [ProtoMember( 14, IsRequired = true )]
    public int ActionId_v2 { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public string BuildingId { get; set; }

    [ProtoMember( 3, IsRequired = true )]
    public int BuildingLevel { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public int HardCurrency { get; set; }

    [ProtoMember( 5, IsRequired = true )]
    public int ConfigTimer { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public int SavingTimeFree { get; set; }

    [ProtoMember( 7, IsRequired = true )]
    public int SavingTimeResearch { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public int SavingTimeScroll { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public int SavingTimeClan { get; set; }

    [ProtoMember( 10, IsRequired = true )]
    public int SavingTimeVip { get; set; }

    [ProtoMember( 11, IsRequired = true )]
    public int CaptainLevel { get; set; }

    /// <summary>
    /// Held as an int rather than a bool, so it is encoded as a varint like the counters.
    /// </summary>
    [ProtoMember( 12, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 13, IsRequired = true )]
    public string BalanceVersion { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
