using System;
using AsyncBundles;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BundleManifests;

namespace Utils.AsyncImage
{
    /// <summary>
    /// Where one named resource lives: the bundle that holds it and its asset name inside that
    /// bundle. It is resolved later, once the resource catalogue is known.
    /// </summary>
    public interface IResourcePath
    {
        string Name { get; }
        string FileName { get; }
        IUriBundle Bundle { get; }
        bool IsReady { get; }
        BundleResourceType ResourceType { get; }
        bool Exists { get; }

        void SubscribeOnReady(Lifetime lifetime, Action<IResourcePath> listener);
    }
}
