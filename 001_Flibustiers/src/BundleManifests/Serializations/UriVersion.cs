namespace BundleManifests.Serializations
{
    /// <summary>
    /// Where a resource is downloaded from, the hash of its bundle and its asset kind.
    /// </summary>
    public class UriVersion
    {
        public string Uri { get; set; }
        public string Hash { get; set; }
        public BundleResourceType ResourceType { get; set; }
    }
}
