/*
 * Three serializable editor window choices, pinned to values 0, 1 and 2.
 */
namespace DTDEditor
{
    [System.Serializable]
    public enum DTDEditorWindow
    {
        Choise = 0,
        Analytics = 1,
        Notifications = 2
    }
}
