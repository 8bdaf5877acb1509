using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Reusable lists for short-lived work: Pop takes a list (empty, or filled with a copy of the
    /// given items) and Push hands it back cleared.
    /// </summary>
    public static class ListPool<T>
    {
        private static readonly Stack<List<T>> Free = new Stack<List<T>>();

        public static List<T> Pop()
        {
            lock (Free)
            {
                if (Free.Count > 0)
                    return Free.Pop();
            }
            return new List<T>();
        }

        public static List<T> Pop(IEnumerable<T> items)
        {
            var list = Pop();
            list.AddRange(items);
            return list;
        }

        public static void Push(List<T> list)
        {
            list.Clear();
            lock (Free)
            {
                Free.Push(list);
            }
        }
    }
}
