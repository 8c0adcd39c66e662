using System;

namespace Solribex
{
    public static class Throws
    {
        /// <summary>
        /// Throws for a value that no case of a switch matched.
        /// </summary>
        public static void IncompleteMatches(object value)
            => throw new InvalidOperationException($"No case matches a value of type '{value?.GetType().FullName ?? "null"}'.");
    }
}
