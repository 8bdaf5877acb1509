/*
 * Reports a movement of a named special item: the action, what triggered it and from where, the
 * resulting balance, and the player's levels, depositor flag and balance version. All members are
 * required.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientSpecialItemMovementAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    [ProtoMember( 1, IsRequired = true )]
    public string ItemName { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public string Action { get; set; }

    [ProtoMember( 3, IsRequired = true )]
    public string TriggerId { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public string TriggerSourceId { get; set; }

    /// <summary>
    /// An int here, unlike the long CrystalBalance of the crystal event.
    /// </summary>
    [ProtoMember( 5, IsRequired = true )]
    public int Balance { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 7, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 9, IsRequired = true )]
    public string BalanceVersion { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
