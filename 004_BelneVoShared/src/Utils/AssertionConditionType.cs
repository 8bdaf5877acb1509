namespace BelneVo.Shared.Utils
{
    /// <summary>
    /// Specifies types of method's parameter contract
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Numeric values are explicit, so renaming or reordering members keeps stored values
        /// unchanged.
        /// </summary>
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }
}
