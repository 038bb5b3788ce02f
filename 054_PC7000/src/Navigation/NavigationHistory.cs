using System.Collections.Generic;

namespace PC7000.Navigation
{
    /// <summary>
    /// The names of the pages visited, for moving back and forward. A visit clears the pages ahead.
    /// </summary>
    public class NavigationHistory
    {
        private readonly Stack<string> _back = new Stack<string>();
        private readonly Stack<string> _forward = new Stack<string>();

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

            if (Current != null)
            {
                _back.Push(Current);
                _forward.Clear();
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
    }
}
