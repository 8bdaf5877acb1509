/*
 * Registers a screenshot byte-array callback with a Lifetime, and passes image bytes to
 * ShareImageToFB.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Flibustiers.Client.System.Scripts.SSObserver
{
  public interface ISSObserver
  {
    void ListenScreenshotWasTaken(Lifetime lifetime, Action<byte[]> action);
    void ShareImageToFB(byte[] imgData);
  }
}
