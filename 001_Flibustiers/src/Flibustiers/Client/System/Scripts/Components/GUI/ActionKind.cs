/*
 * Whether a GUI action is paid for with gold or with resources.
 */
using BelneVo.Flibustiers.Client.Api;

namespace Flibustiers.Client.System.Scripts.Components.GUI
{
  public enum ActionKind
  {
    ForGold,
    ForResources
  }
}
