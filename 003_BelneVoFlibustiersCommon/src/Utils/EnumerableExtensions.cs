using System;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Utils
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each element in order, as List.ForEach does for lists.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// An element picked at random, or the default value when the list is empty.
        /// </summary>
        public static T Random<T>(this IList<T> list, Random random)
        {
            return list.Count == 0 ? default(T) : list[random.Next(list.Count)];
        }
    }
}
