/*
 * Shop kinds; Bank is pinned to 2, which leaves 1 unnamed and puts Landmarks at 12.
 */
namespace Flibustiers.Client.System.Core
{
  public enum ShopKind
  {
    None,
    Bank = 2,
    Boosts,
    Resources,
    TimeBoosts,
    Xp,
    Energy,
    ItemStore,
    VipPoints,
    VipTime,
    GemCutter,
    Landmarks
  }
}
