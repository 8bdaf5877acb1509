using System;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Items registered by their type and looked up by it.
    /// </summary>
    public interface IContainer<T> : IEnumerable<T>
    {
        void Map(T item);
        TItem Get<TItem>() where TItem : T;
        T Get(Type type);
    }
}
