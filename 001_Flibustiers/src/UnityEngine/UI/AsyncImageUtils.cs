namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a sprite handle in a plain Image through the AsyncImage beside it, adding one when
    /// the image has none.
    /// </summary>
    public static class AsyncImageUtils
    {
        public static void Set(this Image image, AsyncSprite sprite, bool usePreloader = true)
        {
            var asyncImage = image.GetComponent<AsyncImage>();
            if (asyncImage == null)
            {
                asyncImage = image.gameObject.AddComponent<AsyncImage>();
            }
            asyncImage.UsePreloader = usePreloader;
            asyncImage.Sprite = sprite;
        }
    }
}
