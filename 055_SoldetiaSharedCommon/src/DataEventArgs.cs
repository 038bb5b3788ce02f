using System;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Event arguments that carry one value.
    /// </summary>
    public class DataEventArgs<T> : EventArgs
    {
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }

        /// <summary>
        /// Reads the value out of arguments raised as <see cref="DataEventArgs{T}"/>.
        /// </summary>
        /// <exception cref="InvalidCastException"><paramref name="e"/> is no <see cref="DataEventArgs{T}"/>.</exception>
        public static T GetData(EventArgs e)
        {
            return ((DataEventArgs<T>)e).Data;
        }
    }
}
