/*
 * Reports storyline progress as a plain act number and quest number, together with the player's
 * levels, depositor flag, balance version, alliance and kingdom. All members are required, and
 * tags 1, 2 and 7 are unused.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientStorylineProgressAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    [ProtoMember( 3, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    [ProtoMember( 5, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public string BalanceVersion { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public int AllianceId { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public int KingdomId { get; set; }

    /// <summary>
    /// The act and quest are sent as plain ints rather than as a CampaignQuestId message.
    /// </summary>
    [ProtoMember( 10, IsRequired = true )]
    public int ActIdInt { get; set; }

    [ProtoMember( 11, IsRequired = true )]
    public int QuestIdInt { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
