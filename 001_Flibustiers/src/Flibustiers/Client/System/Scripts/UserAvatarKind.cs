/*
 * Six avatars alternating male and female, so even values are male and odd values female.
 */
namespace Flibustiers.Client.System.Scripts
{
  public enum UserAvatarKind
  {
    AvatarMale1,
    AvatarFemale1,
    AvatarMale2,
    AvatarFemale2,
    AvatarMale3,
    AvatarFemale3
  }
}
