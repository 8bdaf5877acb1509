/*
 * Demolish states start at 1, so Hidden is 2 and CantDestroyHospital is 4; zero has no name.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum DemolishAvailability
  {
    Visible = 1,
    Hidden,
    CantDestroyBarracks,
    CantDestroyHospital
  }
}
