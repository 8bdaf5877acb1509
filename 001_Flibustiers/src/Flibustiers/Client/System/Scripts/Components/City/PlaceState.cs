/*
 * City place states: open, closed, locked or taken.
 */
namespace Flibustiers.Client.System.Scripts.Components.City
{
  public enum PlaceState
  {
    Open,
    Closed,
    Locked,
    Taken
  }
}
