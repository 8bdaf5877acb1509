/*
 * Boost categories, with Undefined at 0 ahead of Military, Research and Economy.
 */
namespace Flibustiers.Client.System.Core.Extensions
{
  public enum BoostType
  {
    Undefined,
    Military,
    Research,
    Economy
  }
}
