/*
 * Int helpers: a random value in [0, i), and a flag true only for exactly 1.
 */
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions
{
    public static class IntEx
    {
        public static int RandomTo(this int i)
        {
            return Random.Range(0, i);
        }

        public static bool ToBool(this int i)
        {
            return i == 1;
        }
    }
}
