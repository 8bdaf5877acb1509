namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum UIActionKind
  {
    TabOpened,
    TabClosed,
    PopupOpened,
    UIClosed,
    TopWindowOpened,
    TopWindowClosed,
    // Older names the tutorials read for a tab that has opened.
    WindowOpened = TabOpened,
    UIOpened = TabOpened,
    OpenTab = TabOpened,
    ContentOpened = TabOpened
  }
}
