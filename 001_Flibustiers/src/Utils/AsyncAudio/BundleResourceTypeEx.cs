/*
 * Four resource kinds map to specific asset classes. Sprites and audio clips map to engine types,
 * and atlas settings and clip collections map to the project's own asset classes.
 */
using System;
using BundleManifests;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Utils.AsyncAudio
{
    /// <summary>
    /// The asset type to ask a bundle for, by the manifest's resource kind.
    /// </summary>
    public static class BundleResourceTypeEx
    {
        public static Type ToType(BundleResourceType resourceType)
        {
            switch (resourceType)
            {
                case BundleResourceType.Sprite:
                    return typeof(Sprite);
                case BundleResourceType.AtlasSettings:
                    return typeof(AsyncTextureAtlasSettings);
                case BundleResourceType.AudioClip:
                    return typeof(AudioClip);
                case BundleResourceType.AudioClipCollection:
                    return typeof(AsyncAudioCollection);
                // Any kind not listed falls back to the base engine Object, so the load accepts an
                // asset of any type under that name.
                default:
                    return typeof(Object);
            }
        }
    }
}
