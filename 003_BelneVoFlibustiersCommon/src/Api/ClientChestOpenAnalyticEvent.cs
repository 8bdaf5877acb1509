/*
 * Reports a chest opening: the chest's level, rarity, value and whether it was free, plus the
 * player's captain and main-building levels, alliance, kingdom, depositor flag and balance
 * version. All members are required.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientChestOpenAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    [ProtoMember( 1, IsRequired = true )]
    public int ChestLevel { get; set; }

    /// <summary>
    /// A flag stored as an int, not a bool.
    /// </summary>
    [ProtoMember( 2, IsRequired = true )]
    public int IsFreeOpen { get; set; }

    [ProtoMember( 3, IsRequired = true )]
    public string ChestRarity { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public long ChestValue { get; set; }

    [ProtoMember( 5, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public string BalanceVersion { get; set; }

    [ProtoMember( 7, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    /// <summary>
    /// Tags jump from 8 to 10, so tag 9 is unused here. Existing numbers must stay fixed for both
    /// sides to read each other's messages.
    /// </summary>
    [ProtoMember( 10, IsRequired = true )]
    public int AllianceId { get; set; }

    [ProtoMember( 11, IsRequired = true )]
    public int KingdomId { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
