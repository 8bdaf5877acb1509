/*
 * Marks whether a collection item was added, removed or updated.
 */
namespace Flibustiers.Client.Assets.System.Core
{
  public enum CollectionItemState
  {
    Added,
    Removed,
    Updated
  }
}
