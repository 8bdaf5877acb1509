/*
 * Six serializable target platforms, with implicit values from Android 0 to WinStore 5.
 */
namespace DTDEditor
{
    [System.Serializable]
    public enum DTDPlatform
    {
        Android,
        iOS,
        MacOS,
        Windows,
        WebGL,
        WinStore
    }
}
