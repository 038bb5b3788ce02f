using System;
using System.Threading;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Runs an action once, on a pool thread, after <see cref="Invoke"/> has not been called
    /// again for the delay.
    /// </summary>
    public class Debouncer
    {
        private readonly TimeSpan _delay;
        private readonly Timer _timer;

        public Debouncer(TimeSpan delay, Action action)
        {
            _delay = delay;
            _timer = new Timer(state => action(), null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Starts the delay anew.
        /// </summary>
        public void Invoke()
        {
            _timer.Change(_delay, Timeout.InfiniteTimeSpan);
        }
    }
}
