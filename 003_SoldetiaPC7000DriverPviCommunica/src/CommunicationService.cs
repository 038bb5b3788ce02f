/*
 * Drives a PviServices connection chain to a controller and exposes it as ICommunicationService.
 * ConnectService stores the settings and connects a Service. Each Connected handler then builds
 * and connects the next object, from Service to Cpu to the "online" Task, and the task handler
 * creates PviRead and PviWrite. The read and write sides report back through DataConnectChanged,
 * and ConnectionEvent fires only when both sides agree. Teardown runs the other way: a task
 * disconnect drops write, read and the Cpu, and the Cpu disconnect handler disconnects the
 * Service, which then removes itself.
 */
using System;
using System.ComponentModel.Composition;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.DynProperty;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIConfiguration.Interface;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using Soldetia.Shared.UIService.Interface;
using Ping = System.Net.NetworkInformation.Ping;
using Service = BR.AN.PviServices.Service;
using Task = BR.AN.PviServices.Task;
using Thread = System.Threading.Thread;

namespace Soldetia.PC7000.Driver.PviCommunication
{
    [Export(typeof (ICommunicationService))]
    public class CommunicationService : ICommunicationService, ICommunicationEvents
    {
        private const string CreatePingInnerExceptionMessage = "Ping Exception: {0}";
        private const string ServiceConnectedMessage = "SERVICE Connected: ";
        private const string TaskDisconnectedMessage = "TASK Disconnected: ";
        private const string CpuDisconnectedMessage = "CPU disconnected: ";
        private const string CommunicationTaskOnline = "online";

        /// <summary>
        /// Cached text for ServiceInfo. It stays empty until a getter call finds a live Service,
        /// and it keeps the last built text after the Service is removed.
        /// </summary>
        private string _serviceInfo = "";

        private PviRead _pviRead;
        private PviWrite _pviWrite;

        /// <summary>
        /// Page used by the page-less WriteValues overload and by heartbeat replies. It is 0 until
        /// the first WriteValues call that takes a page.
        /// </summary>
        private uint _actualPage;
        /// <summary>
        /// Last heartbeat value received from the controller, incremented before it is written
        /// back.
        /// </summary>
        private uint _actualHeartbeat;
        /// <summary>
        /// True while a CheckConnection ping is pending. Both the ping worker and CheckConnection's
        /// finally clear it.
        /// </summary>
        private bool _checkConnection;
        private int _waitTimeout;

        private Service _service;
        private Cpu _cpu;
        private Task _task;

        #region Connect Init Value

        private short _ipPort;
        private string _ipAddress;
        private int _waitPingTime;

        #endregion

        #region Connect- /Disconnect Value

        private bool _readConnected;
        private bool _writeConnected;

        #endregion

        #region Read Value

        private int _readRefreshTime;
        private bool _eventNotification;
        
        #endregion

        #region Write Value

        private int _writeRefreshTime;
        private bool _writeCommandBlock;
        private bool _checkValueWritten;

        #endregion

        private bool _demoMode;
        private string _configHardware;
        private LocationModuls _hwConfiguration;

        [Import]
        private IHWConfigurationService HWConfigurationService { get; set; }

        [Import(AllowDefault = true)]
        private IExceptionDialogService ExceptionDialogService { get; set; }

        #region Event Service

        /// <summary>
        /// Both flags are set only by the read and write DataConnectChanged handlers and are
        /// cleared together by OnCpuError. When one side is up and the other is down, neither
        /// property is true and the handlers raise no ConnectionEvent.
        /// </summary>
        public bool IsPviConnected => _writeConnected && _readConnected;
        public bool IsPviDisconnected => !_writeConnected && !_readConnected;
        public event EventHandler ConnectionEvent;
        public event EventHandler ConnectionErrorEvent;

        public string ServiceInfo
        {
            get
            {
                // While a Service exists, each read rebuilds the text from the assembly versions
                // that PviServices reports. Without a Service the cached text is returned.
                if (_service != null)
                {
                    var productVersion = "";
                    var fileVersion = "";
                    _service.GetAssemblyVersions(ref productVersion, ref fileVersion);
                    _serviceInfo = "Running on BR.AN.PviServices.dll" +
                                   "   Product Version=\"" + productVersion + "\"" +
                                   "   File Version=\"" + fileVersion + "\"";
                }
                return _serviceInfo;
            }
        }

        #endregion

        public int WaitTimeout => _waitTimeout;

        public event EventHandler UpdatePropertyEvent;
        public event EventHandler ErrorEvent;

        #region Constructor

        [ImportingConstructor]
        public CommunicationService()
        {
        }

        /// <summary>
        /// Keeps only the innermost exception's message and appends that innermost exception's full
        /// text. For an outer exception wrapping an inner one with message "x", the result is "x"
        /// followed by the inner exception's ToString, and the outer messages are dropped.
        /// </summary>
        private static string CreateDetailedErrorMessage(Exception exception)
        {
            var message = exception.Message;
            while (exception.InnerException != null)
            {
                message = exception.InnerException.Message;
                exception = exception.InnerException;
            }
            message += exception;
            return message;
        }

        #endregion

        #region Connect / Disconnect

        public void ConnectService(short destinationPort, string destinationIpAddress, int waitPingTime, int readRefreshTime, bool eventNotification, int writeRefreshTime, bool checkValueWritten, bool writeCommandBlock, 
            string configHardware, int waitTimeout, bool demoMode = false)
        {
            // All settings go into fields first because the later Connected handlers read them
            // there. The Cpu step takes the port and address, the Cpu-connected step takes the
            // hardware config, and PviRead and PviWrite take the refresh and write options.
            _ipPort = destinationPort;
            _ipAddress = destinationIpAddress;
            // The delay slept before each ping is passed through Bound of the 1000 to 20000 range
            // built here.
            _waitPingTime = Ranges.Create(1000, 20000).Bound(waitPingTime);
            _readRefreshTime = readRefreshTime;
            _writeRefreshTime = writeRefreshTime;
            _eventNotification = eventNotification;
            _checkValueWritten = checkValueWritten;
            _writeCommandBlock = writeCommandBlock;
            _configHardware = configHardware;
            _demoMode = demoMode;
            _waitTimeout = waitTimeout;

            try
            {
                // The Service and its handlers are created only while the field is null.
                // OnServiceDisconnected sets it back to null, so a call after a full teardown
                // builds a new Service, while a call on a live Service only calls Connect again.
                if (_service == null)
                {
                    _service = new Service("SERVICE");
                    _service.Connected += OnServiceConnected;
                    _service.Disconnected += OnServiceDisconnected;
                    _service.Error += OnServiceError;
                }
                // Connect starts the chain, and the outcome arrives later in OnServiceConnected or
                // OnServiceError. The catch below only sees exceptions thrown during this call.
                _service.Connect();
            }
            catch (Exception e)
            {
                HandleException(e);
            }

            // Hooks the handler that logs each ConnectionEvent value.
            ConnectionEvent += OnPviConnected;
        }

        /// <summary>
        /// Logs the detailed message as fatal. When a dialog service was imported it also shows the
        /// exception; without one, only the log entry is written.
        /// </summary>
        private void HandleException(Exception e)
        {
            var message = CreateDetailedErrorMessage(e);
            Loggers.GetLoggerFor(typeof(CommunicationService)).Fatal.Write(message, e);
            ExceptionDialogService?.ShowDialog("Error", "OverflowException", e);
        }

        /// <summary>
        /// Starts teardown at the task. OnTaskDisconnected then disconnects write, read and Cpu,
        /// and the chain continues up to the Service. With no task this does nothing.
        /// </summary>
        public void DisconnectService()
        {
            _task?.Disconnect();
        }

        #endregion

        #region Ping

        /// <summary>
        /// The flag stops overlapping checks: while a ping is pending, further calls return at
        /// once. The flag is cleared when the background work ends, also after an exception, so
        /// later checks run again.
        /// </summary>
        public async void CheckConnection()
        {
            if (_checkConnection)
            {
                return;
            }
            _checkConnection = true;
            try
            {
                await PingAsync();
            }
            catch (Exception ex)
            {
                Loggers.GetLoggerFor(typeof(CommunicationService)).Error.Write(CreatePingInnerExceptionMessage.FormatWith(ex));
            }
            finally
            {
                _checkConnection = false;
            }
        }

        /// <summary>
        /// Creates the Ping on the calling thread and runs the wait and the send on the thread
        /// pool. The returned task completes after any event has been raised. PingException is
        /// caught inside and raises ConnectionNotAvailable, so only other exceptions reach the
        /// catch in CheckConnection.
        /// </summary>
        private System.Threading.Tasks.Task PingAsync()
        {
            Ping ping = new Ping();
            return System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    // Sleeps the bounded wait time before every ping, then sends with a 2000 ms
                    // timeout.
                    Thread.Sleep(_waitPingTime);
                    PingReply reply = ping.Send(_ipAddress, 2000);
                    if (reply != null)
                    {
                        switch (reply.Status)
                        {
                            case IPStatus.Success:
                                Loggers.GetLoggerFor(typeof(CommunicationService)).Info.Write("Ping Status: " +
                                                                                              reply.Status +
                                                                                              " Address: " +
                                                                                              _ipAddress);
                                // A payload of 0 tells listeners the link is reachable. Each
                                // failure status listed below sends ConnectionNotAvailable instead. Any
                                // other status raises nothing.
                                ConnectionErrorEvent.RaiseWith(this, new DataEventArgs<int>(0));
                                break;
                            case IPStatus.TimedOut:
                                Loggers.GetLoggerFor(typeof(CommunicationService)).Error.Write("Ping Status: " +
                                                                                               reply.Status +
                                                                                               " Address: " +
                                                                                               _ipAddress);
                                ConnectionErrorEvent.RaiseWith(this, new DataEventArgs<int>(PviErrors.ConnectionNotAvailable));
                                break;
                            case IPStatus.DestinationNetworkUnreachable:
                                Loggers.GetLoggerFor(typeof(CommunicationService)).Error.Write("Ping Status: " +
                                                                                               reply.Status +
                                                                                               " Address: " +
                                                                                               _ipAddress);
                                ConnectionErrorEvent.RaiseWith(this, new DataEventArgs<int>(PviErrors.ConnectionNotAvailable));
                                break;
                            case IPStatus.DestinationUnreachable:
                                Loggers.GetLoggerFor(typeof(CommunicationService)).Error.Write("Ping Status: " +
                                                                                               reply.Status +
                                                                                               " Address: " +
                                                                                               _ipAddress);
                                ConnectionErrorEvent.RaiseWith(this, new DataEventArgs<int>(PviErrors.ConnectionNotAvailable));
                                break;
                        }
                    }
                }
                catch (PingException ex)
                {
                    Loggers.GetLoggerFor(typeof(CommunicationService)).Error.Write(CreatePingInnerExceptionMessage.FormatWith(ex));
                    ConnectionErrorEvent.RaiseWith(this, new DataEventArgs<int>(PviErrors.ConnectionNotAvailable));
                }
                // Cleared on the worker thread once the ping work ends without an unhandled
                // exception; CheckConnection's finally clears it again afterwards.
                _checkConnection = false;
            });
        }

        #endregion

        #region Pvi Connection

        #region Service

        /// <summary>
        /// Once the Service connects, this builds the Cpu a single time, with a TCP/IP connection
        /// to the stored address and port and a response timeout of 1000. It then connects the Cpu
        /// if it is not already connected, and OnCpuConnected continues the chain.
        /// </summary>
        public void OnServiceConnected(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(CommunicationService)).Info.Write(ServiceConnectedMessage + e.Name);
            Loggers.GetLoggerFor(typeof(CommunicationService)).Info.Write(ServiceInfo);
            if (_cpu == null)
            {
                _cpu = new Cpu(_service, "CPU");
                _cpu.Connected += OnCpuConnected;
                _cpu.Disconnected += OnCpuDisconnected;
                _cpu.Error += OnCpuError;
                _cpu.Connection.DeviceType = DeviceType.TcpIp;
                _cpu.Connection.TcpIp.DestinationPort = _ipPort;
                _cpu.Connection.TcpIp.DestinationIpAddress = _ipAddress;
                _cpu.Connection.TcpIp.ResponseTimeout = 1000;
            }
            if (_cpu != null && !_cpu.IsConnected)
            {
                _cpu.Connect();
            }
        }

        /// <summary>
        /// All handlers are unhooked before Remove, so no handler of this class runs for the
        /// removed Service. The field is nulled so that the next ConnectService builds a fresh
        /// Service.
        /// </summary>
        private void OnServiceDisconnected(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof (CommunicationService)).Info.Write("SERVICE Disconnected: " + e.Name);
            _service.Connected -= OnServiceConnected;
            _service.Disconnected -= OnServiceDisconnected;
            _service.Error -= OnServiceError;
            _service.Remove();
            _service = null;
        }

        /// <summary>
        /// Service errors are passed on as ConnectionErrorEvent with the PVI error code. The
        /// connection flags are left unchanged.
        /// </summary>
        private void OnServiceError(object sender, PviEventArgs e)
        {
            ConnectionErrorEvent.RaiseWith(sender, new DataEventArgs<int>(e.ErrorCode));
        }

        #endregion

        #region Cpu

        /// <summary>
        /// A connect event carrying error ConnectionNotAvailable is treated as no connection, so
        /// no task is created. The same code is used for ping failures.
        /// </summary>
        public void OnCpuConnected(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof (CommunicationService)).Info.Write("CPU Connected: " + e.Name);
            if (e.ErrorCode == PviErrors.ConnectionNotAvailable)
            {
                return;
            }
            if (_task == null)
            {
                // The hardware configuration is read here, before the task exists, so it is
                // already set when the read side connects and ConnectAndStartReadingTask uses it.
                _hwConfiguration = HWConfigurationService.GetHardwareConfiguration(_configHardware, false);
                _task = new Task(_cpu, CommunicationTaskOnline);
                _task.Connected += OnTaskConnected;
                _task.Disconnected += OnTaskDisconnected;
                _task.Error += OnTaskError;
            }
            // A task kept from an earlier connect is reused and only reconnected.
            if (_task != null && !_task.IsConnected)
            {
                _task.Connect();
            }
        }

        /// <summary>
        /// Removes a live Cpu and then disconnects the Service, whose Disconnected handler removes
        /// it. A Cpu disconnect therefore also ends the Service.
        /// </summary>
        private void OnCpuDisconnected(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(CommunicationService)).Info.Write("CPU Disconnected: " + e.Name);
            if (_cpu != null)
            {
                _cpu.Connected -= OnCpuConnected;
                _cpu.Disconnected -= OnCpuDisconnected;
                _cpu.Error -= OnCpuError;
                _cpu.Remove();
                _cpu = null;
                _service.Disconnect();
            }
        }

        /// <summary>
        /// Both connection flags are cleared, so IsPviConnected turns false at once. No
        /// ConnectionEvent is raised here; listeners learn of the error only through
        /// ConnectionErrorEvent.
        /// </summary>
        private void OnCpuError(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(CommunicationService)).Error.Write("Cpu Error: " + e.Action);
            ConnectionErrorEvent.RaiseWith(sender, new DataEventArgs<int>(e.ErrorCode));
            _writeConnected = false;
            _readConnected = false;
        }

        #endregion

        #region Task

        /// <summary>
        /// Each task connect builds new PviRead and PviWrite objects with the options stored by
        /// ConnectService. Their DataConnectChanged events drive the connection flags.
        /// </summary>
        public void OnTaskConnected(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(CommunicationService)).Info.Write("TASK Connected: " + e.Name);
            _pviRead = new PviRead(_task, _readRefreshTime, _eventNotification);
            _pviRead.DataConnectChanged += OnPviReadConnected;
            _pviWrite = new PviWrite(_task, _writeRefreshTime, _writeCommandBlock, _checkValueWritten);
            _pviWrite.DataConnectChanged += OnPviWriteConnected;
        }

        /// <summary>
        /// Removes the task, then disconnects write, read and Cpu in that order. The Cpu disconnect
        /// continues the teardown up to the Service.
        /// </summary>
        private void OnTaskDisconnected(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(CommunicationService)).Info.Write(TaskDisconnectedMessage + e.Name);
            if (_task != null)
            {
                _task.Connected -= OnTaskConnected;
                _task.Disconnected -= OnTaskDisconnected;
                _task.Error -= OnTaskError;
                _task.Remove();
                _task = null;
                // The write side is disconnected before the read side. Either object may already
                // have been dropped by an earlier disconnect.
                _pviWrite?.Disconnect();
                _pviRead?.Disconnect();
                
                // An exception from the Cpu disconnect is logged at info level and does not stop
                // the handler.
                try
                {
                    _cpu?.Disconnect();
                }
                catch (Exception)
                {
                    Loggers.GetLoggerFor(typeof(CommunicationService)).Info.Write(CpuDisconnectedMessage + e);
                }
            }
        }

        private void OnTaskError(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(CommunicationService)).Error.Write("Task Error: " + e.Action);
            ConnectionErrorEvent.RaiseWith(sender, new DataEventArgs<int>(e.ErrorCode));
        }

        #endregion

        #region Connections

        /// <summary>
        /// When the read side reports a change, the flag is taken from the bool payload and the
        /// read variables are started or stopped. On a disconnect the PviRead is unhooked and
        /// dropped. Args that are not bool change nothing, but the combined state is still
        /// re-checked.
        /// </summary>
        private void OnPviReadConnected(object sender, EventArgs e)
        {
            DataEventArgs<bool> connectedValue = e as DataEventArgs<bool>;
            if (connectedValue != null)
            {
                _readConnected = connectedValue.Data;
                // This must run before _pviRead is nulled below, because it needs the object to
                // unhook events and stop the variables.
                ConnectAndStartReadingTask(_readConnected);

                if (!_readConnected)
                {
                    _pviRead.DataConnectChanged -= OnPviReadConnected;
                    _pviRead = null;
                }
            }

            // ConnectionEvent carries true once both sides are up and false once both are down.
            // For example, read up with write still down raises nothing. Later changes on either
            // side can raise the same state again.
            if (IsPviConnected)
            {
                ConnectionEvent.RaiseWith(sender, new DataEventArgs<bool>(true));
            }

            if (IsPviDisconnected)
            {
                ConnectionEvent.RaiseWith(sender, new DataEventArgs<bool>(false));
            }
        }

        /// <summary>
        /// Write-side counterpart of OnPviReadConnected. It only keeps the flag and drops the
        /// PviWrite on a disconnect, with no start or stop step.
        /// </summary>
        private void OnPviWriteConnected(object sender, EventArgs e)
        {
            DataEventArgs<bool> connectValue = e as DataEventArgs<bool>;
            if (connectValue != null)
            {
                _writeConnected = connectValue.Data;

                if (!_writeConnected)
                {
                    _pviWrite.DataConnectChanged -= OnPviWriteConnected;
                    _pviWrite = null;
                }
            }

            if (IsPviConnected)
            {
                ConnectionEvent.RaiseWith(sender, new DataEventArgs<bool>(true));
            }

            if (IsPviDisconnected)
            {
                ConnectionEvent.RaiseWith(sender, new DataEventArgs<bool>(false));
            }
        }

        #endregion

        private void OnPviConnected(object sender, EventArgs e)
        {
            var value = DataEventArgs<bool>.GetData(e);
            Loggers.GetLoggerFor(typeof (CommunicationService)).Info.Write("PVI Connection: " + value);
        }


        /// <summary>
        /// On connect, this hooks the update and error events, adds diagnose properties when the
        /// hardware configuration has entries, and starts the variables. On disconnect it does the
        /// reverse and then calls Start(false). It does nothing when no PviRead exists, and it
        /// needs _hwConfiguration, which OnCpuConnected sets.
        /// </summary>
        private void ConnectAndStartReadingTask(bool connect)
        {
            if (_pviRead == null)
            {
                return;
            }
            if (connect)
            {
                _pviRead.PviReadVars.UpdatePropertyEvent += OnUpdatePropertyChanged;
                _pviRead.PviReadVars.ErrorEvent += OnErrorChanged;
                if (_hwConfiguration.Count != 0)
                {
                    _pviRead.PviReadVars.AddPviDiagnoseProperties(_hwConfiguration);
                }
            }
            else
            {
                _pviRead.PviReadVars.UpdatePropertyEvent -= OnUpdatePropertyChanged;
                _pviRead.PviReadVars.ErrorEvent -= OnErrorChanged;
                if (_hwConfiguration.Count != 0)
                {
                    _pviRead.PviReadVars.RemovePviDiagnoseProperties();
                }
            }
            _pviRead.PviReadVars.Start(connect);
        }

        #endregion

        #region Event

        /// <summary>
        /// Flattens the PviError into an ExpandoObject that holds only Name, ErrorText and
        /// ErrorCode before raising ErrorEvent.
        /// </summary>
        private void OnErrorChanged(object sender, EventArgs e)
        {
            var eventArgs = DataEventArgs<PviError>.GetData(e);
            var expandoObject = new { eventArgs.Name, eventArgs.ErrorText, eventArgs.ErrorCode }.CreateExpando();
            ErrorEvent.RaiseWith(sender, new DataEventArgs<System.Dynamic.ExpandoObject>(expandoObject));
        }

        private void OnUpdatePropertyChanged(object sender, EventArgs e)
        {
            PviBaseDefinition pviProperty = sender as PviBaseDefinition;
            IPviProperty property = DataEventArgs<IPviProperty>.GetData(e);
            // Heartbeat values are answered, not forwarded: the received value is incremented and
            // written as command 33 on the current page. For a heartbeat of 41, 42 is written to
            // _actualPage. In demo mode or without a PviWrite the write is skipped, but
            // _actualHeartbeat is still updated.
            if (pviProperty == PviBaseVars.Heartbeat)
            {
                _actualHeartbeat = (uint)property.Val;
                Write(_actualPage, 33, ++_actualHeartbeat);
                return;
            }

            if (pviProperty == PviBaseVars.CuttingFinished)
            {
            }
            else if (pviProperty == PviBaseVars.PressureBarHeight)
            {
            }
            else if (pviProperty == PviBaseVars.CurrentValueMinimum)
            {
                var value = (double) property.Val;
            }
            else if (pviProperty == PviBaseVars.CurrentValueMaximum)
            {
                var value = (double) property.Val;
            }
            else if (pviProperty == PviBaseVars.ForwardSpeed)
            {
                var value = (double) property.Val;
            }

            // Every property other than the heartbeat is forwarded, with the property definition
            // as sender.
            UpdatePropertyEvent.RaiseWith(pviProperty, new DataEventArgs<IProperty>(property));
        }

        #endregion

        #region Write

        /// <summary>
        /// Single write path for this class. Demo mode and a missing PviWrite each log a line and
        /// return without writing.
        /// </summary>
        private void Write(uint page, uint command, double value, double value1 = 0, double value2 = 0, double value3 = 0,
            double value4 = 0, double value5 = 0, string value6 = null)
        {
            if (_demoMode)
            {
                Loggers.GetLoggerFor(typeof(CommunicationService)).Info.Write("Active demomode will not write to sps.");
                return;
            }
            if (_pviWrite == null)
            {
                Loggers.GetLoggerFor(typeof(CommunicationService)).Warning.Write("PviWrite not instantiated.");
                return;
            }
            _pviWrite.WriteCommand(page, command, value, value1, value2, value3, value4, value5, value6);
        }

        /// <summary>
        /// Sets the current page before writing, so later page-less writes and heartbeat replies
        /// use it.
        /// </summary>
        public void WriteValues(uint page, uint command, double value, double value1, double value2, double value3, double value4, double value5, string value6)
        {
            _actualPage = page;
            Write(page, command, value, value1, value2, value3, value4, value5, value6);
        }

        /// <summary>
        /// Writes to the page stored by the last paged WriteValues call, or to page 0 if there was
        /// none.
        /// </summary>
        public void WriteValues(uint command, double value, double value1, double value2, double value3, double value4, double value5, string value6)
        {
            Write(_actualPage, command, value, value1, value2, value3, value4, value5, value6);
        }

        /// <summary>
        /// Assumes a PviRead exists. _pviRead is null before the task connects and after the read
        /// side reports a disconnect.
        /// </summary>
        public void ReadAndUpdateObservers(PviBaseDefinition[] propertyDefinitions, bool refreshValue)
        {
            _pviRead.PviReadVars.ReadAndUpdateObservers(propertyDefinitions, refreshValue);
        }

        #endregion

        /// <summary>
        /// Builds a new PviConverter from the overhang and saw blade correction settings on every
        /// call and returns its conversion. No state of this service is used.
        /// </summary>
        public int ConvertMmToDigits(double value, bool switchingPoint, bool referenceValue, double digitsPerResolution, double sawBladeDiameter, 
            int overhangResolution, double overhangAxisDistance, double sawBladeDiameterCorrection = 0)
        {
            var converter = new PviConverter(overhangResolution, overhangAxisDistance, sawBladeDiameterCorrection);
            return converter.ConvertMmToDigits(value, switchingPoint, referenceValue, digitsPerResolution, sawBladeDiameter);
        }
    }
}
