/*
 * Reports a quest event by quest name and action string, with the player's levels, depositor flag,
 * balance version, alliance and kingdom, all as required members.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientQuestPassedAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    [ProtoMember( 1, IsRequired = true )]
    public string QuestName { get; set; }

    /// <summary>
    /// Tag 2 is not used, so numbering moves from the name on 1 to this on 3.
    /// </summary>
    [ProtoMember( 3, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    [ProtoMember( 5, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public string BalanceVersion { get; set; }

    /// <summary>
    /// A free string, declared after the context fields but identified only by its tag 7.
    /// </summary>
    [ProtoMember( 7, IsRequired = true )]
    public string Action { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public int AllianceId { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public int KingdomId { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
