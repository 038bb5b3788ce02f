using System;
using System.Threading;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Runs an action once, after the delay has passed without another <see cref="Invoke"/>. The
    /// action runs on a thread-pool thread.
    /// </summary>
    public class Debouncer
    {
        private readonly TimeSpan _delay;
        private readonly Timer _timer;

        public Debouncer(TimeSpan delay, Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            _delay = delay;
            _timer = new Timer(_ => action(), null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// (Re)starts the delay.
        /// </summary>
        public void Invoke()
        {
            _timer.Change(_delay, Timeout.InfiniteTimeSpan);
        }
    }
}
