/*
 * Adds the loaded AssetBundle and an Unload call with one flag to load progress.
 */
using UnityEngine;

namespace AsyncBundles
{

  public interface IAsyncLoaderItem : IAsyncLoaderItemProgress
  {
    AssetBundle Bundle { get; }
    void Unload(bool v);
  }

}
