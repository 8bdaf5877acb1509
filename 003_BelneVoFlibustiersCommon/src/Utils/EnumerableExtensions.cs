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
    }
}
