using System.Collections.Generic;

namespace Utils
{
    public static class ListPool
    {
        /// <summary>Hands a list taken from <see cref="ListPool{T}"/> back, cleared.</summary>
        public static void Push<T>(List<T> list)
        {
            ListPool<T>.Push(list);
        }
    }
}
