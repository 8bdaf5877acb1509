/*
 * Small LINQ-style helpers for sequences, plus integer helpers built on Unity's random generator
 * and a Vector2 range. GetRandom picks its index through RandomTo, so both share the state and
 * seed of UnityEngine.Random.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class EnumerableEx
    {
        public static ulong Sum<T>(this IEnumerable<T> collection, Func<T, ulong> selector)
        {
            // Unless compiled as checked, a total past ulong.MaxValue wraps around instead of
            // throwing.
            ulong sum = 0;
            foreach (var item in collection)
            {
                sum += selector(item);
            }
            return sum;
        }


        public static bool HasIndex<T>(this IEnumerable<T> list, int i)
        {
            // A negative i is rejected before Count() runs; Count() walks the whole sequence
            // unless it is a collection that knows its size.
            return i > -1 && i < list.Count();
        }

        public static bool IsEmpty<T>(this IEnumerable<T> list)
        {
            return !list.Any();
        }

        public static ICollection AddAndGet<T>(this List<T> list, T item)
        {
            list.Add(item);
            return list;
        }

        public static T GetRandom<T>(this IEnumerable<T> list)
        {
            // Range with int arguments excludes the upper bound, so a count of 5 yields an index
            // from 0 to 4.
            int index = list.Count().RandomTo();
            return list.ElementAt(index);
        }

        public static int RandomTo(this int i)
        {
            return UnityEngine.Random.Range(0, i);
        }

        public static bool IsBetween(this int i, Vector2 vector)
        {
            // Both ends are inclusive: with vector (1, 3), the values 1, 2 and 3 pass and 4 fails.
            return i >= vector.x && i <= vector.y;
        }
    }
}
