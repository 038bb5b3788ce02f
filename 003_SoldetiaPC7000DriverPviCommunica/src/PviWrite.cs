namespace Soldetia.PC7000.Driver.PviCommunication
{
    using System;
    using System.Threading;
    using BR.AN.PviServices;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.Common.Extensions;

    /// <summary>
    /// Builds the write channel on a background thread and passes its connection state on to
    /// subscribers.
    /// </summary>
    public class PviWrite
    {
        #region Fields
        /// <summary>
        /// The object task.
        /// </summary>
        private readonly Task _objectTask;

        /// <summary>
        /// The refresh time.
        /// </summary>
        private readonly int _refreshTime;

        /// <summary>
        /// The write command block.
        /// </summary>
        private readonly bool _writeCommandBlock;

        /// <summary>
        /// The check value written.
        /// </summary>
        private readonly bool _checkValueWritten;

        /// <summary>
        /// The pvi write vars.
        /// </summary>
        private IPviWriteVars _pviWriteVars;
        #endregion Fields

        /// <summary>
        /// Updated only by connection events; not read in this class.
        /// </summary>
        private bool PviIsConnected { get; set; }

        #region Public Events

        /// <summary>
        /// The data connect changed.
        /// </summary>
        public event EventHandler DataConnectChanged;

        #endregion Public Events

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PviWrite"/> class.
        /// </summary>
        /// <param name="objectTask">The object task.</param>
        /// <param name="refreshTime">The refresh time.</param>
        /// <param name="writeCommandBlock">The write command block.</param>
        /// <param name="checkValueWritten">The check value written.</param>
        public PviWrite(Task objectTask, int refreshTime, bool writeCommandBlock, bool checkValueWritten)
        {
            _objectTask = objectTask;
            _refreshTime = refreshTime;
            _writeCommandBlock = writeCommandBlock;
            _checkValueWritten = checkValueWritten;
            // Setup runs off the calling thread, so WriteCommand may run before _pviWriteVars
            // exists and then it only logs a warning.
            var smart = new Thread(Create) { Name = "Constructor thread write on controller", IsBackground = true };
            smart.Start();
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// The create.
        /// </summary>
        private void Create()
        {
            // A local lock object is never shared, so this lock does not order anything against
            // other threads.
            var o = new object();
            while (true)
            {
                Thread.Sleep(50);
                lock (o)
                {
                    // The task field is readonly, so a null task keeps this loop waking every 50
                    // ms forever and nothing is ever created.
                    if (_objectTask == null)
                    {
                        continue;
                    }
                    // Block mode opens read-write and sends each slot with one WriteValue; the
                    // other mode is read-only and writes every value as it is set.
                    if (_writeCommandBlock)
                    {
                        _pviWriteVars = new PviWriteVarsBlock(_objectTask, Access.ReadWrite, isActive: true, refreshTime: _refreshTime, writeValueAuto: false, timeout: 300, checkValueWritten: _checkValueWritten);
                    }
                    else
                    {
                        _pviWriteVars = new PviWriteVars(_objectTask, Access.ReadOnly, isActive: true, refreshTime: _refreshTime, writeValueAuto: true, timeout: 300, checkValueWritten: _checkValueWritten);
                    }

                    // Subscribed after construction, so any connection event raised during the
                    // constructor is missed.
                    _pviWriteVars.ConnectionEvent += Connected;
                    break;
                }
            }
        }

        /// <summary>
        /// The disconnect.
        /// </summary>
        public void Disconnect()
        {
            _pviWriteVars?.Disconnect();
        }

        /// <summary>
        /// The connected.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Connected(object sender, EventArgs e)
        {
            PviIsConnected = DataEventArgs<bool>.GetData(e);
            if (!PviIsConnected)
            {
                // After the first disconnect no more events arrive, so a later reconnect is never
                // reported.
                _pviWriteVars.ConnectionEvent -= Connected;
            }

            // The original sender and args are passed on, so listeners read the same bool payload.
            DataConnectChanged.RaiseWith(sender, e);
        }

        /// <summary>
        /// The write command.
        /// </summary>
        /// <param name="pageNr">
        /// The page nr.
        /// </param>
        /// <param name="cmd">
        /// The cmd.
        /// </param>
        /// <param name="value0">
        /// The value 0.
        /// </param>
        /// <param name="value1">
        /// The value 1.
        /// </param>
        /// <param name="value2">
        /// The value 2.
        /// </param>
        /// <param name="value3">
        /// The value 3.
        /// </param>
        /// <param name="value4">
        /// The value 4.
        /// </param>
        /// <param name="value5">
        /// The value 5.
        /// </param>
        /// <param name="value6">
        /// The value 6.
        /// </param>
        public void WriteCommand(uint pageNr, uint cmd, double value0, double value1, double value2, double value3, double value4, double value5, string value6 = null)
        {
            if (_pviWriteVars == null)
            {
                Loggers.GetLoggerFor(typeof(PviWrite)).Warning.Write("IPviWriteVars not instantiated.");
                return;
            }

            // The command goes out before logging, so the debug line appears only after the call
            // returns without an exception.
            _pviWriteVars.WriteCommand(pageNr, cmd, value0, value1, value2, value3, value4, value5, value6);
            // A width of 3 right-aligns short values; for example page 5 and cmd 12 log as "Page:
            // 5 Cmd:  12".
            var dbgString = "Page: {0,3} Cmd: {1,3} [P0]={2,3} [P1]={3,3} [P2]={4,3} [P3]={5,3} [P4]={6,3} [P5]={7,3}".FormatWith(pageNr, cmd, value0, value1, value2, value3, value4, value5);
            if (value6 != null)
            {
                dbgString += " [P6]={0}".FormatWith(value6);
            }

            Loggers.GetLoggerFor(typeof(PviWrite)).Debug.Write(dbgString);
        }
        #endregion Public Methods and Operators
    }
}
