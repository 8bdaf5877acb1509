/*
 * Three-way comparison outcome: Equals, Less or More.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public enum CompareResult
  {
    Equals,
    Less,
    More
  }
}
