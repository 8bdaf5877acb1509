using BelneVo.Flibustiers.Common.Api;

namespace PrireVo.WebGL
{
    /// <summary>
    /// The PriceEntry currency codes of the social networks' own currencies.
    /// </summary>
    public static class SocialCurrencyType
    {
        public const int MailRu = (int)Currency.MailRuRus;
    }
}
