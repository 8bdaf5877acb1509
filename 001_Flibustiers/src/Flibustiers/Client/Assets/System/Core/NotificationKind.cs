/*
 * Three notification kinds: plain text, reward, or fullscreen.
 */
namespace Flibustiers.Client.Assets.System.Core
{
  public enum NotificationKind
  {
    TextNotification,
    RewardNotification,
    FullscreenNotification
  }
}
