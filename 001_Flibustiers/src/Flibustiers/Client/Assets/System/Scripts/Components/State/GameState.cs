/*
 * Top-level game states, with None at 0, followed by Login, City, Kingdom, KingdomsMap and
 * UserInit.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.State
{
  public enum GameState
  {
    None,
    Login,
    City,
    Kingdom,
    KingdomsMap,
    UserInit
  }
}
