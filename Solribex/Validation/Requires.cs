/*
 * Argument guards. NotNull throws ArgumentNullException for null, and Argument throws
 * ArgumentException when the condition is false; both name the parameter.
 */
using System;

namespace Solribex.Validation
{
    public static class Requires
    {
        public static void NotNull(object value, string name)
        {
            if (value is null)
                throw new ArgumentNullException(name);
        }

        public static void Argument(bool condition, string name, string message)
        {
            if (!condition)
                throw new ArgumentException(message, name);
        }
    }
}
