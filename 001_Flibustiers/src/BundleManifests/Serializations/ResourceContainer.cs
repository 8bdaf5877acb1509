using System.Collections.Generic;

namespace BundleManifests.Serializations
{
    /// <summary>
    /// A bundle manifest: every resource the bundles hold.
    /// </summary>
    public class ResourceContainer
    {
        public List<Resource> list = new List<Resource>();
    }
}
