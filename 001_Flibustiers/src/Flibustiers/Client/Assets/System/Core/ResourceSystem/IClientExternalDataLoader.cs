/*
 * Extends the external data loader with GD and API version queries, and with saving or loading GD
 * bytes.
 */
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace Flibustiers.Client.Assets.System.Core.ResourceSystem
{
  public interface IClientExternalDataLoader : IExternalDataLoader
  {
    long GetGdVersion();
    string GetApiVersion();
    void SaveGD(byte[] bytes);
    void LoadGD();
  }
}
