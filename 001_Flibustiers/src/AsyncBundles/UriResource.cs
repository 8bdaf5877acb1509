/*
 * Pairs a manifest resource with its own URI and the bundle that holds it, and reads its name and
 * resource type from the Resource.
 */
using BundleManifests;
using BundleManifests.Serializations;

namespace AsyncBundles {
    public class UriResource {
        private readonly Resource _resource;
        private readonly string _uri;
        private readonly UriBundle _uriBundle;
        public UriResource(Resource resource, string uri, UriBundle uriBundle) {
            _resource = resource;
            _uri = uri;
            _uriBundle = uriBundle;
        }

        /// <summary>
        /// Formatted from this resource, so it can differ from Bundle.Uri, which comes from the
        /// bundle's first resource.
        /// </summary>
        public string Uri => _uri;

        public UriBundle Bundle => _uriBundle;

        public BundleResourceType ResourceType => _resource.ResourceType;
        public string Name => _resource.Name;
    }
}
