namespace PrireVo.WebGL
{
    /// <summary>
    /// The social network a web build runs in (SocialIdName.Parse maps the page's key to it); None
    /// outside one.
    /// </summary>
    public enum SocialId
    {
        None = 0,
        Vk = 1,
        Fb = 2,
        Ok = 3,
        MailRu = 4,
        MRGC = 5,
    }
}
