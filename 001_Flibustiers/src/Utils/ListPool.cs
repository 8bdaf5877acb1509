using System.Collections.Generic;

namespace Utils
{
    public static class ListPool
    {
        /// <summary>Takes a list from <see cref="ListPool{T}"/> filled with a copy of the items.</summary>
        public static List<T> Pop<T>(IEnumerable<T> items)
        {
            return ListPool<T>.Pop(items);
        }

        /// <summary>Hands a list taken from <see cref="ListPool{T}"/> back, cleared.</summary>
        public static void Push<T>(List<T> list)
        {
            ListPool<T>.Push(list);
        }
    }
}
