/*
 * Whether a city place lies inside or outside the town.
 */
namespace Flibustiers.Client.System.Scripts.Components.City
{
  public enum PlaceType
  {
    InTown,
    OutTown
  }
}
