/*
 * Reports a completed mission by name, time and type code, together with the player's levels,
 * depositor flag, balance version, alliance and kingdom, all as required members.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientMissionCompleteAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    [ProtoMember( 1, IsRequired = true )]
    public string MissionName { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public int MissionTime { get; set; }

    [ProtoMember( 3, IsRequired = true )]
    public int MissionType { get; set; }

    /// <summary>
    /// Tag 4 is skipped: MissionType is on 3 and CaptainLevel on 5.
    /// </summary>
    [ProtoMember( 5, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    [ProtoMember( 7, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public string BalanceVersion { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public int AllianceId { get; set; }

    [ProtoMember( 10, IsRequired = true )]
    public int KingdomId { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
