namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// The currency code of a PriceEntry (PriceEntry.Currency holds it as an int).
    /// </summary>
    public enum Currency
    {
        Usd = 0,
        OK = 1,
        MailRuRus = 2,
        VK = 3,
    }
}
