/*
 * Hero kind: Male 0 or Female 1.
 */
namespace Flibustiers.Client.System.Scripts
{
  public enum HeroKind
  {
    Male,
    Female
  }
}
