/*
 * Silences missing-doc warnings and defines two internal enums; HasSymbolAndMatch, at 3, equals
 * HasSymbol 1 plus HasMatch 2.
 */
#pragma warning disable 1591

using Flibustiers.Client.Assets.System.IO.Compression;

namespace Flibustiers.Client.Assets.System.IO.Compression
{
    internal enum BlockType { Uncompressed = 0, Static = 1, Dynamic = 2 };
    internal enum MatchState { HasSymbol = 1, HasMatch = 2, HasSymbolAndMatch = 3 };

}
