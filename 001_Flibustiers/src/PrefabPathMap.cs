/// <summary>
/// The layout resource path of one popup or tab.
/// </summary>
public class PrefabPathMap {
    private readonly string _path;

    public PrefabPathMap(string path) {
        _path = path;
    }

    public string Path {
        get { return _path; }
    }
}
