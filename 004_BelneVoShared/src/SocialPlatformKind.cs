/*
 * Numbers social platforms from zero, each member one above the previous.
 */
namespace BelneVo.Shared
{
    public enum SocialPlatformKind
    {
        VK = 0,
        FB,
        OK,
        MRG,
        MoyMir,
        GC,
        GPS
    }
}
