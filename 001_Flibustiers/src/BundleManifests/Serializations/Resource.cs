namespace BundleManifests.Serializations
{
    /// <summary>
    /// One entry of a bundle manifest: a resource, the bundle that holds it, that bundle's hash,
    /// the bundles it depends on and what kind of asset it is.
    /// </summary>
    public class Resource
    {
        public string Name { get; set; }
        public string Bundle { get; set; }
        public string Hash { get; set; }
        public string[] Dependencies { get; set; }
        public BundleResourceType ResourceType { get; set; }
    }
}
