/*
 * Holds the wire contracts for an alliance's message wall: a list of wall messages, a set of
 * message ids tied to one alliance, and the message descriptor itself. Each type keeps
 * unrecognised fields in extensionData through protobuf-net, so a field added later survives a
 * read and a re-write.
 */
namespace BelneVo.Flibustiers.Common.Api
{
  using System.Collections.Generic;
  using ProtoBuf;

  [ProtoContract]
  public class AllianceWallMessagesList : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Because the list is created here, a message with no descriptors reads back as an empty list
    /// rather than null.
    /// </summary>
    public AllianceWallMessagesList() { this.Descriptors = new List<AllianceWallMessageDescriptor>(); }
    [ProtoMember(1)] public List<AllianceWallMessageDescriptor> Descriptors { get; set; }
  }

  [ProtoContract]
  public class AllianceWallMessageIds : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    public AllianceWallMessageIds() { MessageIds = new long[0]; }
    [ProtoMember(1, IsRequired = true)] public AllianceId AllianceId { get; set; }
    [ProtoMember(2)] public long[] MessageIds { get; set; }
  }

  [ProtoContract]
  public class AllianceWallMessageDescriptor : IExtensible
  {
    private IExtension extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionData, createIfMissing); }

    /// <summary>
    /// Tag 4 is declared first, but only the number matters on the wire. IsRequired writes each of
    /// these even when it holds its default value.
    /// </summary>
    [ProtoMember(4, IsRequired = true)] public AllianceWallMessageId AllianceMessageId { get; set; }
    [ProtoMember(1, IsRequired = true)] public UserInfoCropped Author { get; set; }
    [ProtoMember(2, IsRequired = true)] public long Date { get; set; }
    [ProtoMember(3, IsRequired = true)] public string Text { get; set; }
  }
}
