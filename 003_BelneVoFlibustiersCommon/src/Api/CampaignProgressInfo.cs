/*
 * Holds a quest's current points and goal as a protocol-buffer message and derives how many points
 * remain.
 */
#region using

using ProtoBuf;

#endregion

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class CampaignProgressInfo : IExtensible
  {
    public CampaignProgressInfo()
    {
    }

    public CampaignProgressInfo( long currentPoints, long goal )
    {
      CurrentPoints = currentPoints;
      Goal = goal;
    }

    /// <summary>
    /// Computed on each read and not serialized. For example, 30 points toward 100 gives 70, and
    /// 120 toward 100 gives -20.
    /// </summary>
    public long ToFinish
    {
      get { return Goal - CurrentPoints; }
    }

    [ProtoMember( 1, IsRequired = true )]
    public long CurrentPoints { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public long Goal { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
