using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Walks a snapshot of a collection, so the walk may add to or remove from the collection
    /// itself. The snapshot lists are reused from walk to walk.
    /// </summary>
    public static class EnumerablePool
    {
        public static IEnumerable<T> Enumerator<T>(this IEnumerable<T> source)
        {
            var snapshot = Pool<T>.Take();
            try
            {
                snapshot.AddRange(source);
                foreach (var item in snapshot)
                {
                    yield return item;
                }
            }
            finally
            {
                Pool<T>.Return(snapshot);
            }
        }

        private static class Pool<T>
        {
            private static readonly Stack<List<T>> Free = new Stack<List<T>>();

            public static List<T> Take()
            {
                return Free.Count > 0 ? Free.Pop() : new List<T>();
            }

            public static void Return(List<T> list)
            {
                list.Clear();
                Free.Push(list);
            }
        }
    }
}
