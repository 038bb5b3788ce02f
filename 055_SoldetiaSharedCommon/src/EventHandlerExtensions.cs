using System;

namespace Soldetia.Shared.Common
{
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Raises the event if anyone subscribed to it.
        /// </summary>
        public static void RaiseWith(this EventHandler handler, object sender, EventArgs e)
        {
            handler?.Invoke(sender, e);
        }

        public static void RaiseWith<T>(this EventHandler<T> handler, object sender, T e)
        {
            handler?.Invoke(sender, e);
        }
    }
}
