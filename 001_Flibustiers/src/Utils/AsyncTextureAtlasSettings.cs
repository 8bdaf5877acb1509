using UnityEngine;

namespace Utils
{
    /// <summary>
    /// An asset listing a set of sprites, such as the frames of the loading indicator.
    /// </summary>
    public class AsyncTextureAtlasSettings : ScriptableObject
    {
        public Sprite[] Sprites;
    }
}
