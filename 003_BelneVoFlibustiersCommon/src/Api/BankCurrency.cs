namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Which PriceEntry of a tier is the real-money price: the one in US dollars (Currency.Usd).
    /// </summary>
    public enum BankCurrency
    {
        Real = Currency.Usd,
    }
}
