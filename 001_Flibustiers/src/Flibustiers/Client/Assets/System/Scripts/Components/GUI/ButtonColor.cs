/*
 * Five button color variants, from Green at 0 to Violet at 4.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum ButtonColor
  {
    Green,
    Gold,
    Red,
    Gray,
    Violet
  }
}
