/*
 * Gives a boost group its localized name and its picture, both keyed by the BoostType member name,
 * so renaming a member changes the term and the sprite that are looked up.
 */
using Flibustiers.Client.System.Scripts;
using UnityEngine;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class BoostTypeEx
    {
        /// <summary>
        /// The group's name from its "_Name" term: "Military_Name".
        /// </summary>
        public static string GetBoostName(this BoostType type)
        {
            return I2.Loc.ScriptLocalization.Get(type + "_Name");
        }

        public static AsyncSprite GetBoostSprite(this BoostType type)
        {
            // The name is lower-cased, so Military asks for "boost_type_military".
            return IconPreloader.LoadExternalSprite(("boost_type_" + type).ToLowerInvariant());
        }
    }
}
