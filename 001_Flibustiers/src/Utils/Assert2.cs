using System;

namespace Utils
{
    /// <summary>
    /// Checks a condition the code relies on and stops with an error when it does not hold.
    /// </summary>
    public static class Assert2
    {
        public static void IsTrue(bool condition)
        {
            if (!condition)
            {
                throw new InvalidOperationException("Assertion failed");
            }
        }
    }
}
