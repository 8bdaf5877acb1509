/*
 * Read-only view of a load: its path and its float progress.
 */
namespace AsyncBundles
{
  public interface IAsyncLoaderItemProgress
  {
    string Path { get; }
    float Progress { get; }
  }
}
