/*
 * Marks a method that changes no state, for code analysis; it has no effect at run time.
 */
using System;

namespace BelneVo.Flibustiers.Common.Annotations
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PureAttribute : Attribute
    {
    }
}
