/*
 * Combat unit tiers: Unknow is 0, Tier1 to Tier6 are 1 to 6, and Tier_Normal is 7.
 */
namespace Flibustiers.Client.Assets.Scripts.Enums
{
  public enum CombatUnitTier
  {
    Unknow,
    Tier1,
    Tier2,
    Tier3,
    Tier4,
    Tier5,
    Tier6,
    Tier_Normal
  }
}
