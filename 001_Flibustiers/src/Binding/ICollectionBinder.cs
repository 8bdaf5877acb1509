/*
 * Sets up one collection item's GameObject from its data, flagged whether it is new.
 */
using UnityEngine;

namespace Binding
{
  public interface ICollectionBinder
  {
    void SetupCollection(GameObject item, object data, bool isNew);
  }
}
