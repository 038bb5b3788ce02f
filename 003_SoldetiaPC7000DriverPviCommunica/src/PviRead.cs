/*
 * Wraps the read side for one PVI task. The constructor returns at once while a background thread
 * builds PviReadVars, so that field can still be null just after construction. Connection changes
 * from PviReadVars are passed on unchanged as DataConnectChanged, and on a disconnect the handler
 * first unhooks itself.
 */
using System;
using System.Threading;
using BR.AN.PviServices;
using Soldetia.Shared.Common;
using Task = BR.AN.PviServices.Task;

namespace Soldetia.PC7000.Driver.PviCommunication
{
    public class PviRead
    {
        private readonly Task _objectTask;
        private readonly int _refreshTime;
        private readonly bool _eventNotification;
        public PviReadVars PviReadVars;

        private bool PviIsConnected { get; set; }

        public event EventHandler DataConnectChanged;

        public PviRead(Task objectTask, int refreshTime, bool eventNotification)
        {
            _objectTask = objectTask;
            _refreshTime = refreshTime;
            _eventNotification = eventNotification;

            Thread constructorThread = new Thread(Create)
            {
                Name = "Constructor thread read from controller",
                IsBackground = true
            };
            constructorThread.Start();
        }

        private void Create()
        {
            var _objectPadlock = new object();

            while (true)
            {
                // The 50 ms sleep runs before every build attempt, including the first.
                Thread.Sleep(50);
                lock (_objectPadlock)
                {
                    if (_objectTask != null)
                    {
                        // With event notification off, the variables are polled. The variable is
                        // always active.
                        PviReadVars = new PviReadVars(_objectTask, _refreshTime, Access.Cyclic, isActive: true, polling: !_eventNotification);
                        PviReadVars.ConnectionEvent += Connected;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses a null check because the build thread may not have created PviReadVars yet.
        /// </summary>
        public void Disconnect()
        {
            PviReadVars?.Disconnect();
        }

        private void Connected(object sender, EventArgs e)
        {
            PviIsConnected = DataEventArgs<bool>.GetData(e);
            if (!PviIsConnected)
            {
                PviReadVars.ConnectionEvent -= Connected;
            }
            DataConnectChanged.RaiseWith(sender, e);
        }
    }
}
