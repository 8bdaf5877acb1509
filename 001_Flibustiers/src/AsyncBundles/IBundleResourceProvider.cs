/*
 * Looks up resources and bundles by name, and enumerates the resources it offers.
 */
using System.Collections.Generic;

namespace AsyncBundles
{
  public interface IBundleResourceProvider
  {
    UriResource GetResource(string resourceName);
    UriBundle GetBundle(string bundleName);
    IEnumerable<UriResource> Resources { get; }
  }
}
