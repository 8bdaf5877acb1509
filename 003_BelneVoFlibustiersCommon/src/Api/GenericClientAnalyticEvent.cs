/*
 * Defines a free-form analytics event: a required name plus a list of GenericAnaliticProperty
 * entries, serialized as a protocol-buffer message with room for unknown fields.
 */
#region using

using System.Collections.Generic;
using ProtoBuf;

#endregion

namespace BelneVo.Flibustiers.Common.Api
{
  [ProtoContract]
  public class GenericClientAnalyticEvent : IClientAnalyticEvent, IExtensible
  {
    /// <summary>
    /// The list starts empty so entries can be added straight after construction.
    /// </summary>
    public GenericClientAnalyticEvent()
    {
      Properties = new List<GenericAnaliticProperty>();
    }

    [ProtoMember( 1, IsRequired = true )]
    public string Name { get; set; }

    [ProtoMember( 2 )]
    public List<GenericAnaliticProperty> Properties { get; set; }

    private ProtoBuf.IExtension __pbn__extensionData;

    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject( bool createIfMissing )
    {
      return ProtoBuf.Extensible.GetExtensionObject( ref __pbn__extensionData, createIfMissing );
    }
  }
}
