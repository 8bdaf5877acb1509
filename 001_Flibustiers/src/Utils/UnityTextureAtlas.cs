/*
 * Caches one AsyncSprite per Sprite, so repeated GetSprite calls for the same sprite return the
 * same handle. The cache is emptied by an action registered on the lifetime given to the
 * constructor, and every handle it makes shares that lifetime.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Wraps sprites already at hand as sprite handles, one handle per sprite.
    /// </summary>
    public class UnityTextureAtlas
    {
        private readonly Lifetime _lifetime;
        /// <summary>
        /// Handles already made; a second request for the same sprite finds its entry here instead
        /// of building another.
        /// </summary>
        private readonly Dictionary<Sprite, AsyncSprite> _map = new Dictionary<Sprite, AsyncSprite>();

        public UnityTextureAtlas(Lifetime lifetime)
        {
            _lifetime = lifetime;
            // Clearing on the lifetime drops the cached handles with it.
            lifetime.AddAction(() => _map.Clear());
        }

        public AsyncSprite GetSprite(Sprite sprite)
        {
            // A null sprite, or a destroyed one under Unity's == rule, gives null and never
            // reaches the dictionary.
            if (sprite == null)
            {
                return null;
            }
            AsyncSprite result;
            if (!_map.TryGetValue(sprite, out result))
            {
                result = new AsyncSprite(_lifetime, sprite);
                _map[sprite] = result;
            }
            return result;
        }
    }
}
