using System;

namespace BelneVo.Shared.Utils
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default equals Itself, so members are not considered used unless Members is set.
        /// </summary>
        Default = Itself,
        Itself = 1,
        /// <summary>Members of entity marked with attribute are considered used.</summary>
        Members = 2,
        WithMembers = Itself | Members
    }
}
