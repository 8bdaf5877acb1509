/*
 * Reports a scouting run against another player: the location type, three lists of
 * GenericAnaliticProperty entries for own casualties, enemy casualties and loot, the opponent's id
 * and city level, and the usual player context. Scalars are required, while lists are optional
 * repeated fields.
 */
#region using

using System.Collections.Generic;
using ProtoBuf;

#endregion

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientPlayersScoutingAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    /// <summary>
    /// All three lists start empty so they can be filled without null checks.
    /// </summary>
    public ClientPlayersScoutingAnalyticEvent()
    {
      Casualties = new List< GenericAnaliticProperty >();
      EnemyCasualties = new List< GenericAnaliticProperty >();
      ResourceLoot = new List< GenericAnaliticProperty >();
    }

    [ProtoMember( 1, IsRequired = true )]
    public int LocationType { get; set; }

    [ProtoMember( 2 )]
    public List<GenericAnaliticProperty> Casualties { get; set; }

    [ProtoMember( 3 )]
    public List<GenericAnaliticProperty> EnemyCasualties { get; set; }

    [ProtoMember( 4 )]
    public List<GenericAnaliticProperty> ResourceLoot { get; set; }

    /// <summary>
    /// Tag 5 is unused, and the numbering after it runs one lower than in the fight event for the
    /// same names.
    /// </summary>
    [ProtoMember( 6, IsRequired = true )]
    public long OpponentId { get; set; }

    [ProtoMember( 7, IsRequired = true )]
    public int OpponentCityLevel { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    [ProtoMember( 10, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 11, IsRequired = true )]
    public string BalanceVersion { get; set; }

    [ProtoMember( 12, IsRequired = true )]
    public int AllianceId { get; set; }

    [ProtoMember( 13, IsRequired = true )]
    public int KingdomId { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
