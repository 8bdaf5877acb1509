/*
 * Marks a value that may be null, for code analysis; it has no effect at run time.
 */
using System;

namespace BelneVo.Flibustiers.Common.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.ReturnValue)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
