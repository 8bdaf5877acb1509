/*
 * Three quality tiers in rising order: Low 0, Medium 1, High 2.
 */
namespace Flibustiers.Client.Assets.System.Core
{
  public enum QualityLevel
  {
    Low,
    Medium,
    High
  }
}
