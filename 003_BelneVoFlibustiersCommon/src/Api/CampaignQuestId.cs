/*
 * Identifies one campaign quest instance by its act and a numeric id, and also carries the
 * descriptor id it came from. Equality and hashing use only ActId and Id, so it can key a
 * dictionary or set. ToString shows those same two values.
 */
#region using

using System;
using ProtoBuf;

#endregion

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class CampaignQuestId : IExtensible
  {
    public CampaignQuestId()
    {
    }

    public CampaignQuestId( CampaignActId actId, int questDescriptorId, long id )
    {
      ActId = actId;
      QuestDescriptorId = questDescriptorId;
      Id = id;
    }

    /// <summary>
    /// QuestDescriptorId is ignored: ids with the same ActId and Id but descriptor ids 3 and 7
    /// compare equal. The static object.Equals copes with a null ActId on either side.
    /// </summary>
    protected bool Equals( CampaignQuestId other )
    {
      return Equals( ActId, other.ActId ) && Id == other.Id;
    }

    public override bool Equals( object obj )
    {
      if( ReferenceEquals( null, obj ) )
      {
        return false;
      }
      if( ReferenceEquals( this, obj ) )
      {
        return true;
      }
      // The exact-type check makes an instance of a derived class never equal to a base instance.
      if( obj.GetType() != GetType() )
      {
        return false;
      }
      return Equals( (CampaignQuestId)obj );
    }

    public override int GetHashCode()
    {
      // Multiplies the ActId hash by 397 and XORs in the Id hash, with 0 for a null ActId.
      // Changing ActId or Id while the instance is a key breaks lookups.
      return ((ActId != null ? ActId.GetHashCode() : 0) * 397) ^ Id.GetHashCode();
    }

    public override string ToString()
    {
      return String.Format( "{0}: {1}, {2}: {3}", "ActId", ActId, "Id", Id );
    }

    [ProtoMember( 1, IsRequired = true )]
    public CampaignActId ActId { get; set; }

    [ProtoMember( 2, IsRequired = true )]
    public long Id { get; set; }

    [ProtoMember( 3, IsRequired = true )]
    public int QuestDescriptorId { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
