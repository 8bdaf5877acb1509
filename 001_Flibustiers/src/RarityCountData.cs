/*
 * Counts items per rarity in a seven-slot array indexed by the rarity's integer value; PopBest
 * takes one from the highest non-empty rarity.
 */
using BelneVo.Flibustiers.Common.Api;

public struct RarityCountData {
  public uint[] _rarityCounts;

  public RarityCountData(int a) { _rarityCounts = new uint[7]; }

  public void Add(ItemRarityKind rarity, uint count) { _rarityCounts[(int)rarity] += count; }

  public void Remove(ItemRarityKind rarity, uint count) { _rarityCounts[(int)rarity] -= count; }

  public uint Get(ItemRarityKind rarity) { return _rarityCounts[(int)rarity]; }

  public int PopBest() {
    for (var i = _rarityCounts.Length - 1; i >= 0; i--) {
      if (_rarityCounts[i] > 0) {
        _rarityCounts[i]--;
        return i;
      }
    }

    // Reached only when all seven counts are zero.
    return 0;
  }
}
