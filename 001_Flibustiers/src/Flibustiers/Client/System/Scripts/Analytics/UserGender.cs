/*
 * User gender for analytics, with Unknown as the third value.
 */
namespace Flibustiers.Client.System.Scripts.Analytics
{
  public enum UserGender
  {
    Male,
    Female,
    Unknown
  }
}
