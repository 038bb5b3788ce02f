using System;
using System.Collections.Generic;

namespace PC7000.Navigation
{
    /// <summary>
    /// The names of the pages visited, for moving back and forward. A visit clears the pages ahead;
    /// visits while tracking is prevented are not recorded, and the visits of one batch form one
    /// step back.
    /// </summary>
    public class NavigationHistory
    {
        private readonly Stack<string> _back = new Stack<string>();
        private readonly Stack<string> _forward = new Stack<string>();
        private int _untracked;
        private int _batches;
        private bool _batchRecorded;

        public string Current { get; private set; }

        public bool CanGoBack => _back.Count > 0;

        public bool CanGoForward => _forward.Count > 0;

        /// <summary>
        /// Makes the page the current one; a visit of the current page changes nothing.
        /// </summary>
        public void Visit(string name)
        {
            if (name == Current)
            {
                return;
            }

            if (Current != null && _untracked == 0 && !(_batches > 0 && _batchRecorded))
            {
                _back.Push(Current);
                _forward.Clear();
                _batchRecorded = _batches > 0;
            }

            Current = name;
        }

        public void Back()
        {
            if (CanGoBack)
            {
                _forward.Push(Current);
                Current = _back.Pop();
            }
        }

        public void Forward()
        {
            if (CanGoForward)
            {
                _back.Push(Current);
                Current = _forward.Pop();
            }
        }

        public void Clear()
        {
            _back.Clear();
            _forward.Clear();
            Current = null;
        }

        /// <summary>
        /// Visits until the result is disposed are not recorded.
        /// </summary>
        public IDisposable PreventTracking()
        {
            _untracked++;
            return new Scope(() => _untracked--);
        }

        /// <summary>
        /// Visits until the result is disposed form one step back.
        /// </summary>
        public IDisposable Batch()
        {
            if (_batches++ == 0)
            {
                _batchRecorded = false;
            }
            return new Scope(() => _batches--);
        }

        private sealed class Scope : IDisposable
        {
            private Action _end;

            public Scope(Action end)
            {
                _end = end;
            }

            public void Dispose()
            {
                _end?.Invoke();
                _end = null;
            }
        }
    }
}
