/*
 * Builds lookup tables from a resource manifest, giving each bundle a URI and a dependency graph
 * and giving each resource its own URI plus its bundle. All of the work happens in the
 * constructor, so the lookups never change afterwards. The lookups return null for unknown names.
 */
using BundleManifests.Serializations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AsyncBundles {
    public class BundleResourceProvider : IBundleResourceProvider {
        public delegate string PathFormat(string path, Resource resource);

        /// <summary>
        /// Example: path "cdn", bundle "ui" and hash "ab12" give "cdn/ui/ab12/ui".
        /// </summary>
        public static readonly BundleResourceProvider.PathFormat DefaultFormat = (path, resource) => {
            var subPath = $"{resource.Bundle}/{resource.Hash}/{resource.Bundle}";
            return System.IO.Path.Combine(path, subPath);
        };

        private readonly Dictionary<string, UriBundle> _uriBundle = null;
        private readonly Dictionary<string, UriResource> _uriResource = null;

        public BundleResourceProvider(ResourceContainer container, Func<Resource, string> uriFormat) {
            var copy = new Dictionary<string, Resource>();
            _uriResource = new Dictionary<string, UriResource>();

            foreach (var resource in container.list) {
                // The first resource listed for a bundle supplies that bundle's hash, URI and
                // dependencies.
                if (!copy.ContainsKey(resource.Bundle)) {
                    copy.Add(resource.Bundle, resource);
                }
            }

            _uriBundle = new Dictionary<string, UriBundle>();
            // ResolveDependency removes entries from copy, so the loop enumerates a snapshot;
            // changing a dictionary while enumerating it would throw.
            foreach (var kvp in copy.ToArray()) {
                ResolveDependency(kvp.Key, _uriBundle, copy, uriFormat);
            }

            foreach (var resource in container.list) {
                // If two resources share a name, the later one replaces the earlier.
                _uriResource[resource.Name] = new UriResource(resource, uriFormat(resource), _uriBundle[resource.Bundle]);
            }
        }

        public UriResource GetResource(string resourceName) {
            _uriResource.TryGetValue(resourceName, out var resource);
            return resource;
        }

        public UriBundle GetBundle(string bundleName) {
            _uriBundle.TryGetValue(bundleName, out var bundle);
            return bundle;
        }

        public IEnumerable<UriResource> Resources => _uriResource.Values;

        private void ResolveDependency(string bundleName, Dictionary<string, UriBundle> result, Dictionary<string, Resource> bundleMap, Func<Resource, string> uriFormat) {
            if (result.ContainsKey(bundleName) || !bundleMap.ContainsKey(bundleName)) {
                return;
            }
            var resource = bundleMap[bundleName];
            bundleMap.Remove(bundleName);

            var dependencies = new List<UriBundle>();
            var uriBundle = new UriBundle(resource.Bundle, resource.Hash, uriFormat(resource), dependencies);
            // The bundle is registered before its dependencies are walked, so a dependency cycle
            // ends at the ContainsKey check instead of recursing forever.
            result[bundleName] = uriBundle;

            if (resource.Dependencies != null) {
                foreach (var dependency in resource.Dependencies) {
                    ResolveDependency(dependency, result, bundleMap, uriFormat);
                    // A dependency name that no bundle in the container carries is never added to
                    // result, so this lookup throws.
                    dependencies.Add(result[dependency]);
                }
            }
        }
    }
}
