/*
 * Describes a bundle by name, hash and URI, with its list of dependency bundles.
 */
using System.Collections.Generic;

namespace AsyncBundles
{

  public interface IUriBundle
  {
    string Name { get; }
    string Hash { get; }
    string Uri { get; }
    IList<UriBundle> Dependencies { get; }
  }

}
