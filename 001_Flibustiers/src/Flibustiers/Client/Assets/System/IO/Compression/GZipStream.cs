using System.IO;

namespace Flibustiers.Client.Assets.System.IO.Compression
{
    /// <summary>
    /// A gzip stream taking this namespace's CompressionMode; the work is the runtime's gzip.
    /// </summary>
    public class GZipStream : global::System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode)
            : base(stream, mode == CompressionMode.Compress
                ? global::System.IO.Compression.CompressionMode.Compress
                : global::System.IO.Compression.CompressionMode.Decompress)
        {
        }
    }
}
