using System;
using System.Collections;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Holds one item per type. Get finds the item of exactly that type, else the first item
    /// registered that is of it; default when there is none.
    /// </summary>
    public class Container<T> : IContainer<T>
    {
        private readonly List<T> _items = new List<T>();

        public void Map(T item)
        {
            _items.RemoveAll(existing => existing.GetType() == item.GetType());
            _items.Add(item);
        }

        public TItem Get<TItem>() where TItem : T
        {
            return (TItem)Get(typeof(TItem));
        }

        public T Get(Type type)
        {
            foreach (var item in _items)
            {
                if (item.GetType() == type)
                {
                    return item;
                }
            }
            foreach (var item in _items)
            {
                if (type.IsInstanceOfType(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
