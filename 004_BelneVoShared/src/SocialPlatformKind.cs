namespace BelneVo.Shared
{
    /// <summary>
    /// Values are implicit and start at 0, so inserting a member shifts every later value.
    /// </summary>
    public enum SocialPlatformKind
    {
        VK = 0,
        FB,
        OK,
        MRG,
        MoyMir,
        GC,
        GPS,
        FaceBook = FB,
        Facebook = FB,
        GameCenter = GC,
        GooglePlay = GPS,
        MailRu = MRG,
        Ok = OK,
        Vk = VK,
        FacebookWebGl = 7,
        MRGC = 8,
        MRGCWebGL = 9,
        MailRuWebGL = 10,
        OdnoklassnikiWebGl = 11,
        VkWebGl = 12,
    }
}
