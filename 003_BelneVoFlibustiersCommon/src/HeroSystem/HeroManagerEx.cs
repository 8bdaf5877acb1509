/*
 * Converts the player's current energy into the number of hero hits allowed for an attack type.
 * Energy is divided by the per-hit cost for the given monster and level, and the result is then
 * limited by the rule for each attack type. Unknown attack types get 0.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.HeroSystem
{
  public static class HeroManagerEx
  {
    const int MinAmountOfUsualAttacks = 1;
    const int MinAmountOfSerialAttacks = 2;

    public static long GetMaxAmountOfHitsByType(this IHeroManager heroManager, HeroAttackType attackType, ResourceSystem.ISimpleBoostsBag boosts, ResourceSystem.IInventory inventory, IGameDataStorage gd, int monsterKindId, int monsterLevel, LocalTicks currentTicks)
    {
      long energyCost = ResourceSystem.BoostBagEx.GetHeroEnergyCost(boosts, gd, monsterKindId, monsterLevel);
      // Integer division rounds down. Example: 7 energy at a cost of 3 gives 2 hits.
      long hitsCount = (long)inventory.Get(ItemIds.Energy.Str, currentTicks)/energyCost;
      switch (attackType)
      {
        case HeroAttackType.UsualAttack:
          // A usual attack is always a single hit, so any affordable count of one or more returns
          // 1.
          return hitsCount >= MinAmountOfUsualAttacks ? MinAmountOfUsualAttacks : 0;

        case HeroAttackType.SerialAttack:
          // A serial attack needs at least two affordable hits. At a cost of 3, 5 energy gives 1
          // and returns 0, while 7 gives 2.
          return hitsCount < MinAmountOfSerialAttacks ? 0 : hitsCount;

        default:
          return 0;
      }
    }
  }
}
