namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum UIActionKind
  {
    TabOpened,
    TabClosed,
    PopupOpened,
    UIClosed,
    TopWindowOpened,
    TopWindowClosed
  }
}
