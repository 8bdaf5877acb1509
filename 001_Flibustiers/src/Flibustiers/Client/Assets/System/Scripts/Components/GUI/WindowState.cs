/*
 * Window states count from 1, so Destroying is 4 and zero has no name.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum WindowState
  {
    Usual = 1,
    Upgrading,
    MaxLevel,
    Destroying
  }
}
