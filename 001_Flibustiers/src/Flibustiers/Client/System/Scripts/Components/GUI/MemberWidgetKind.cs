/*
 * Member widget modes: Info at 0 and Help at 1.
 */
namespace Flibustiers.Client.System.Scripts.Components.GUI
{
  public enum MemberWidgetKind
  {
    Info,
    Help
  }
}
