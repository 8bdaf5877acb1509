/*
 * Reports one movement of crystals: the amount and resulting balance, the action and its source,
 * the item and its category, and the usual player context of levels, depositor flag, balance
 * version, alliance and kingdom. Every member is required.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientCrystalMovementAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    /// <summary>
    /// Amount and balance are longs, so values beyond the int range fit.
    /// </summary>
    [ProtoMember( 1, IsRequired = true )]
    public long CrystalAmount { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public long CrystalBalance { get; set; }

    /// <summary>
    /// Action and ActionSource are free strings, and the message enforces no set of values.
    /// </summary>
    [ProtoMember( 3, IsRequired = true )]
    public string Action { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public string ActionSource { get; set; }

    [ProtoMember( 5, IsRequired = true )]
    public string ItemId { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public string ItemCategoryId { get; set; }

    [ProtoMember( 7, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 10, IsRequired = true )]
    public string BalanceVersion { get; set; }

    [ProtoMember( 11, IsRequired = true )]
    public int AllianceId { get; set; }

    [ProtoMember( 12, IsRequired = true )]
    public int KingdomId { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
