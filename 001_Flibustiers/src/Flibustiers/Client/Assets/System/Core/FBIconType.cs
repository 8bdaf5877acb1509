/*
 * Five lowercase icon size names, from small at 0 to square at 4.
 */
namespace Flibustiers.Client.Assets.System.Core
{
  public enum FBIconType
  {
    small,
    normal,
    album,
    large,
    square
  }
}
