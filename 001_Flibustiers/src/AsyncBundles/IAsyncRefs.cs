/*
 * Pairs a name with an enumerable set of object references.
 */
using System.Collections.Generic;

namespace AsyncBundles
{
  public interface IAsyncRefs
  {
    IEnumerable<object> Refs { get; }
    string Name { get; }
  }
}
