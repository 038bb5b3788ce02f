using System;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Argument guards. Mind the argument order: NotNull takes the name first, IfNull the value first.
    /// </summary>
    public static class Assert
    {
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        public static void NotNull(string name, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        public static void IfNull(object value, string name)
        {
            NotNull(name, value);
        }
    }
}
