namespace Utils.AsyncImage
{
    /// <summary>
    /// Hands out the path object of a named resource.
    /// </summary>
    public interface IResourcePathProvider
    {
        IResourcePath Get(string name);
        bool HasPath(string name);
    }
}
