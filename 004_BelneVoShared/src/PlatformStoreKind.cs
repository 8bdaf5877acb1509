/*
 * Numbers the app stores from one through eight, so a default zero names no store.
 */
namespace BelneVo.Shared
{
    public enum PlatformStoreKind
    {
        VKStore = 0x01,
        OKStore = 0x02,
        FBStore = 0x03,
        MRGStore = 0x04,
        MoyMirStore = 0x05,
        GPStore = 0x06,
        AppleStore = 0x07,
        DebugStore = 8,
    }
}
