/*
 * Kinds of GUI content: building, upgrading or research.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum ContentType
  {
    Build,
    Upgrade,
    Research
  }
}
