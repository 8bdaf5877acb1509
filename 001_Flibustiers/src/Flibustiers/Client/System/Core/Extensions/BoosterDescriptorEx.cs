/*
 * Builds a booster's localized name or description from the template keyed "<boost kind>_Name" or
 * "_Desc", filling {0} with the duration and {1} with the value.
 */
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using Debug = UnityEngine.Debug;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class BoosterDescriptorEx
    {
        public static string GetLocalizedName(this BoosterDescriptor @this)
        {
            var descriptionTamplate = ScriptLocalization.Get(@this.Value.Kind + "_Name");
            // Kinds whose names contain "Percent" store tenths: 125 shows as "12.5" and 100 as
            // "10".
            var valueStr = @this.Value.Kind.ToString().Contains("Percent") ? (@this.Value.Value / 10f).ToString("#0.#") : @this.Value.Value.ToString();
            return string.Format(descriptionTamplate, @this.Seconds.ToTimeString(true), valueStr);
        }

        public static string GetLocalizedDescription(this BoosterDescriptor @this)
        {
            var descriptionTamplate = ScriptLocalization.Get(@this.Value.Kind + "_Desc");
            var valueStr = @this.Value.Kind.ToString().Contains("Percent") ? (@this.Value.Value / 10f).ToString("#0.#") : @this.Value.Value.ToString();
            return string.Format(descriptionTamplate, @this.Seconds.ToTimeString(true), valueStr);
        }
    }
}
