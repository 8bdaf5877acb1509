using I2.Loc;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class BoostKindEx
    {
        /// <summary>
        /// The boost kind's name from its "_Name" term, the key the shop and booster lists read.
        /// </summary>
        public static string GetLocalizedName(this BoostKind kind)
        {
            return ScriptLocalization.Get(kind + "_Name");
        }
    }
}
