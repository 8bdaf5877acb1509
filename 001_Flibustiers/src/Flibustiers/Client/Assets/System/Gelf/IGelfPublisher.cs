namespace Flibustiers.Client.Assets.System.Gelf
{
  /// <summary>
  /// Represents a class that can send a message to Graylog.
  /// </summary>
  public interface IGelfPublisher
  {
    string RemoteHostname { get; }
    int RemoteHostPort { get; }

    void Publish(GelfMessage message);
  }
}
