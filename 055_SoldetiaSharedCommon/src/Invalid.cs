/*
 * Throws InvalidOperationException with the given message when the condition holds, so a guard
 * fits on one line.
 */
using System;

namespace Soldetia.Shared.Common
{
    public static class Invalid
    {
        /// <exception cref="InvalidOperationException"><paramref name="condition"/> is true.</exception>
        public static void If(bool condition, string message)
        {
            if (condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
