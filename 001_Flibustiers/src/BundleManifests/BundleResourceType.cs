/*
 * Kinds of bundle resource, with Other catching anything not listed before it.
 */
namespace BundleManifests
{
  public enum BundleResourceType
  {
    Sprite,
    AtlasSettings,
    AudioClip,
    AudioClipCollection,
    Other
  }
}
