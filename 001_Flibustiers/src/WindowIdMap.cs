/// <summary>
/// The layout resource path of one window and the ids of the tabs it holds, in order.
/// </summary>
public class WindowIdMap : PrefabPathMap {
    private readonly TabId[] _tabs;

    public WindowIdMap(string path, TabId[] tabs) : base(path) {
        _tabs = tabs;
    }

    public TabId[] Tabs {
        get { return _tabs; }
    }
}
