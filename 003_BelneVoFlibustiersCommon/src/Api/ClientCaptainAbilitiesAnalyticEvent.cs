/*
 * Reports a captain ability change: the ability's type code, id and level, the points still
 * available, and the player's levels, depositor flag and balance version, all as required members.
 */
#region using
using ProtoBuf;
#endregion

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class ClientCaptainAbilitiesAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    /// <summary>
    /// The type is an int code while the id is a string key, and both are sent.
    /// </summary>
    [ProtoMember( 1, IsRequired = true )]
    public int AbilityType { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public string AbilityId { get; set; }

    [ProtoMember( 3, IsRequired = true )]
    public int AbilityLevel { get; set; }

    [ProtoMember( 4, IsRequired = true )]
    public int AvailablePoints { get; set; }

    [ProtoMember( 5, IsRequired = true )]
    public int CaptainLevel { get; set; }

    [ProtoMember( 6, IsRequired = true )]
    public int MainBuildingLevel { get; set; }

    [ProtoMember( 7, IsRequired = true )]
    public int IsDepositorClient { get; set; }

    [ProtoMember( 8, IsRequired = true )]
    public string BalanceVersion { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
