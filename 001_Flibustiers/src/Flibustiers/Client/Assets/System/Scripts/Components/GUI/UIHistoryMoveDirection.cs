/*
 * Direction of movement through UI history: Forward 0 or Backward 1.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum UIHistoryMoveDirection
  {
    Forward,
    Backward
  }
}
