using System;
using System.Collections.Generic;

namespace Flibustiers.Client.Assets.System.Core
{
    /// <summary>
    /// Compares objects of type T by a key taken from them; values that are not T count as null.
    /// </summary>
    public class GenericCompare<T> : IEqualityComparer<object> where T : class
    {
        private readonly Func<T, object> _expr;

        public GenericCompare(Func<T, object> expr)
        {
            _expr = expr;
        }

        public bool Equals(object x, object y)
        {
            var first = x as T;
            var second = y as T;
            if (first == null && second == null) return true;
            if (first == null || second == null) return false;
            return Compare(first, second);
        }

        private bool Compare(T x, T y)
        {
            var first = _expr(x);
            var second = _expr(y);
            // A null key never equals another item's key, including another null key.
            return ReferenceEquals(x, y) || (first != null && first.Equals(second));
        }

        public int GetHashCode(object obj)
        {
            return GetHashCode(obj as T);
        }

        public int GetHashCode(T obj)
        {
            // Values that are not a T and null keys hash to zero.
            if (obj == null) return 0;
            var key = _expr(obj);
            return key == null ? 0 : key.GetHashCode();
        }
    }
}
