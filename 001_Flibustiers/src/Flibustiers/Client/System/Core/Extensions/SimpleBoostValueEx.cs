using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class SimpleBoostValueEx
    {
        public static string GetLocalizedName(this SimpleBoostValue boost)
        {
            return boost.Kind.GetLocalizedName();
        }

        public static string GetBoostName(this SimpleBoostValue boost)
        {
            return boost.Kind.GetLocalizedName();
        }

        /// <summary>
        /// Percent kinds are stored in tenths and show as a percentage: 125 gives "12.5%", 100 gives
        /// "10%". Other kinds show the plain value.
        /// </summary>
        public static string GetStringValue(this SimpleBoostValue boost)
        {
            if (boost.Kind.ToString().Contains("Percent"))
            {
                return (boost.Value / 10f).ToString("#0.#") + "%";
            }
            return boost.Value.ToString();
        }

        /// <summary>
        /// The value with a plus sign, as bonuses are listed: "+12.5%".
        /// </summary>
        public static string GetSignStringValue(this SimpleBoostValue boost)
        {
            return "+" + boost.GetStringValue();
        }

        /// <summary>
        /// A raw value of the given boost kind, shown as GetSignStringValue shows a boost.
        /// </summary>
        public static string GetSignStringValue(this ulong value, BoostKind kind)
        {
            return new SimpleBoostValue { Kind = kind, Value = value }.GetSignStringValue();
        }

        /// <summary>
        /// The kingdom event's title and description terms for the boost: "{kind}Event_Desc" and
        /// "{kind}_Desc1"; both take the value as {0}.
        /// </summary>
        public static string GetLocalizedEventDescription(this SimpleBoostValue boost)
        {
            return I2.Loc.ScriptLocalization.Get(boost.Kind + "Event_Desc");
        }

        public static string GetLocalizedDescription1(this SimpleBoostValue boost)
        {
            return I2.Loc.ScriptLocalization.Get(boost.Kind + "_Desc1");
        }
    }
}
