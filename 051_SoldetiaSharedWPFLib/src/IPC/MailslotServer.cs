/*
 * Polls a mailslot on a background thread and raises an event with each batch of messages it
 * reads. The constructor opens the slot and prepares the thread. Start(true) sets the ReadingTask
 * flag and starts the thread, and Start(false) clears the flag and waits for the loop to end. Each
 * poll reads as many messages as IsMessageInSlot reports, joins the non-empty ones, raises
 * UpdatePropertyEvent and then sleeps.
 */
#region Using directives

using System;
using System.Text;
using System.Threading;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;
#endregion

namespace Soldetia.Shared.WPF.Lib.IPC
{
    public class MailslotServer : MailSlotBase
    {
        #region Constructors
        public MailslotServer(string name, int sleepTime) : base(name)
        {
            _sleepTime = sleepTime;
            Initialize();
        }
        #endregion
        #region Fields
        private Thread _threadReading;
        /// <summary>
        /// Milliseconds between polls; 0 only yields the time slice, and -1 would block the loop
        /// forever.
        /// </summary>
        private readonly int _sleepTime;
        #endregion

        #region Properties
        /// <summary>
        /// Setting this directly only changes the loop condition; it never starts a thread.
        /// </summary>
        public bool ReadingTask { private get; set; }
        #endregion

        #region Events
        public event EventHandler UpdatePropertyEvent;
        #endregion

        #region Methods

        private void Initialize()
        {
            Open();
            _threadReading = new Thread(Read)
            {
                IsBackground = true,
                Priority = ThreadPriority.Normal
            };
        }

        private void Read()
        {
            while (ReadingTask)
            {
                try
                {
                    int messageSize = IsMessageInSlot;
                    if (messageSize > 0)
                    {
                        var readList = new StringBuilder();
                        // Messages are joined without separators, so "ab" then "c" arrive as
                        // "abc"; a batch made only of empty messages is still raised.
                        for (int i = 0; i < messageSize; i++)
                        {
                            var msg = GetNextMessage();
                            if (!msg.IsNullOrEmpty()) // We don't need an empty message
                            {
                                readList.Append(msg);
                            }
                        }

                        // The event fires on the reader thread, so WPF handlers must marshal to
                        // the dispatcher before touching the UI.
                        UpdatePropertyEvent.RaiseWith(this, new DataEventArgs<StringBuilder>(readList));
                        Loggers.GetLoggerFor(typeof(MailslotServer)).Info.Write($"Read from {Filename}", readList.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Loggers.GetLoggerFor(typeof(MailslotServer)).Error.Write("Error", ex);
                }
                Thread.Sleep(_sleepTime);
            }
        }

        public void Start(bool reading)
        {
            if (_threadReading == null)
            {
                return;
            }
            if (reading)
            {
                if (ReadingTask)
                {
                    return;
                }
                // The flag is set before the thread starts so that the loop's first check passes.
                ReadingTask = true;
                // The same Thread object cannot start twice, so a new one is created after a stop.
                if ((_threadReading.ThreadState & ThreadState.Unstarted) == 0)
                {
                    _threadReading = new Thread(Read)
                    {
                        IsBackground = true,
                        Priority = ThreadPriority.Normal
                    };
                }
                _threadReading.Start();
            }
            else
            {
                if (!ReadingTask)
                {
                    return;
                }
                ReadingTask = false;
                if (_threadReading.IsAlive)
                {
                    // Waits one second for the loop to see the cleared flag; with a longer sleep
                    // time the loop is likely still sleeping when the wait ends, and the thread is
                    // then aborted.
                    _threadReading.Join(1000);
                }
                if (_threadReading.IsAlive)
                {
                    _threadReading.Abort();
                }
            }
        }
        #endregion
    }
}
