/*
 * Initializes a map object's content from a KingdomLocation and a Lifetime.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
  public interface IMapObjectContent
  {
    void Init(KingdomLocation location, Lifetime lifetime);
  }
}
