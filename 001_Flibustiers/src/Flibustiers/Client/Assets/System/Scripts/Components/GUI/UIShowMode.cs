/*
 * How a UI is shown: as a page, a popup or a top window.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum UIShowMode
  {
    Page,
    Popup,
    TopWindow
  }
}
