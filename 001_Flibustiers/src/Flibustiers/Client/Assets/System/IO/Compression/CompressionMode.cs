namespace Flibustiers.Client.Assets.System.IO.Compression
{
  /// <summary>
  /// Used to indicate to a GZipStream or DeflateStream whether to compress or decompress.
  /// </summary>
  public enum CompressionMode
  {
    /// <summary>
    /// Indicates a decompression operation performed by a compression stream.
    /// </summary>
    Decompress,
    /// <summary>
    /// Indicates a compression operation performed by a compression stream.
    /// </summary>
    Compress
  }
}
