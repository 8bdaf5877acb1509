/*
 * Holds a bundle's name, hash, download URI and dependency bundles, all set once by the
 * constructor.
 */
using System.Collections.Generic;

namespace AsyncBundles {
    public class UriBundle : IUriBundle {
        public UriBundle(string name, string hash, string uri, IList<UriBundle> dependencies) {
            Name = name;
            Hash = hash;
            Uri = uri;
            Dependencies = dependencies;
        }

        public string Name { get; private set; }
        public string Hash { get; private set; }
        public string Uri { get; private set; }
        /// <summary>
        /// Keeps the caller's list itself, so entries added to it later appear here.
        /// </summary>
        public IList<UriBundle> Dependencies { get; private set; }
    }
}
