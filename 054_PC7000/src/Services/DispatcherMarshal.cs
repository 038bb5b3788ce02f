using System;
using System.ComponentModel.Composition;
using System.Windows;
using Soldetia.Shared.Interfaces.Marshal;

namespace PC7000.Services
{
    /// <summary>
    /// Runs work on the dispatcher of the application's UI thread.
    /// </summary>
    [Export(typeof(IMarshal))]
    public class DispatcherMarshal : IMarshal
    {
        public void ToUiThread(Action action)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        public void AsyncToUiThread(Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(action);
        }

        public TResult ToUiThread<TResult>(Func<TResult> function)
        {
            var dispatcher = Application.Current.Dispatcher;
            return dispatcher.CheckAccess() ? function() : dispatcher.Invoke(function);
        }
    }
}
