/*
 * Reports a fight between players: a fight id, the player's side, the outcome and location type,
 * two lists of GenericAnaliticProperty entries for casualties and looted resources, and the
 * opponent's id and city level. It also carries the usual player context. Scalars are required,
 * while the lists are repeated fields that need not appear.
 */
#region using

using System.Collections.Generic;
using ProtoBuf;

#endregion

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientPlayersFightAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    /// <summary>
    /// Both lists start empty, so a fight with no losses or loot still has non-null collections to
    /// fill.
    /// </summary>
    public ClientPlayersFightAnalyticEvent()
    {
      Casualties = new List< GenericAnaliticProperty >();
      ResourceLoot = new List< GenericAnaliticProperty >();
    }

    [ProtoMember( 1, IsRequired = true )]
    public string FightId { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public int PlayerType { get; set; }

    /// <summary>
    /// The outcome is an int flag rather than a bool.
    /// </summary>
    [ProtoMember( 3, IsRequired = true )]
    public int IsWin { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public int LocationType { get; set; }

    /// <summary>
    /// Each entry is written as one repeated field under tag 5, and an empty list writes nothing
    /// for this tag.
    /// </summary>
    [ProtoMember( 5 )]
    public List<GenericAnaliticProperty> Casualties { get; set; }

    [ProtoMember( 6 )]
    public List<GenericAnaliticProperty> ResourceLoot { get; set; }

    /// <summary>
    /// Tags 7 and 9 are unused. The opponent id is a long, while the city level is an int.
    /// </summary>
    [ProtoMember( 8, IsRequired = true )]
    public long OpponentId { get; set; }

    [ProtoMember( 10, IsRequired = true )]
    public int OpponentCityLevel { get; set; }

    [ProtoMember( 11, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 12, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    [ProtoMember( 13, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 14, IsRequired = true )]
    public string BalanceVersion { get; set; }

    [ProtoMember( 15, IsRequired = true )]
    public int AllianceId { get; set; }

    [ProtoMember( 16, IsRequired = true )]
    public int KingdomId { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
