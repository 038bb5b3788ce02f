/*
 * Reads the controller-to-PC structure variable "SPSzumPC" through PVI Services and pushes its
 * member values into observable property collections, raising UpdatePropertyEvent for changes.
 * Updates come either from a background thread that polls every 50 ms once Start(true) runs, or,
 * when built without polling, from the variable's ValueChanged event. The constructor creates and
 * connects the variable, registers base, diagnostic and plugin properties, and for saw blade
 * jutout type 1 swaps the CutHeight converter for one that depends on the saw blade diameter
 * received over the MVVM Light messenger. Connection state and errors are relayed through
 * ConnectionEvent and ErrorEvent, and the Disconnected handler disposes the variable.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.UIConfiguration.Interface.HardwareConfiguration;
using GalaSoft.MvvmLight.Messaging;

#endregion

namespace Soldetia.PC7000.Driver.PviCommunication
{
    public class PviReadVars
    {
        private const string Sps2Pc = "SPSzumPC";
        private readonly PviDiagnoseProperties _diagnoseProperties = new PviDiagnoseProperties();
        private readonly PviProperties _properties = new PviProperties();
        private Thread _threadReading;
        /// <summary>
        /// Read by the CutHeight converter on every conversion, so updating it in OnMessage changes
        /// later CutHeight values without rebuilding the converter.
        /// </summary>
        protected double SawbladeDiameter;
        /// <summary>
        /// Stays 0 unless a messenger recipient answers "GetSawBladeJutoutType"; only the value 1
        /// enables the custom CutHeight converter and the diameter message handler.
        /// </summary>
        protected int SawBladeJutoutType;
        private Variable _variable;

        public PviReadVars(Task task, int refreshTime, Access access, bool isActive, bool polling)
        {
            // A polling thread and the ValueChanged subscription exclude each other: Create
            // subscribes ValueChanged only when no thread was made here.
            if (polling)
                _threadReading = new Thread(Read) {IsBackground = true, Priority = ThreadPriority.Highest};
            // Values below -1 are raised to -1, e.g. -5 becomes -1, before being used as the
            // variable's RefreshTime.
            if (refreshTime < -1)
                refreshTime = -1;
            Create(task, access, isActive, refreshTime);
        }

        /// <summary>
        /// Doubles as the loop condition of Read, so setting it false ends the polling loop after
        /// its current pass.
        /// </summary>
        public bool ReadingTask { private get; set; }
        public event EventHandler ConnectionEvent;
        public event EventHandler ErrorEvent;
        public event EventHandler UpdatePropertyEvent;

        /// <summary>
        /// Has no effect for instances built without polling, and repeated calls with the same flag
        /// return early.
        /// </summary>
        public void Start(bool reading)
        {
            if (_threadReading == null)
                return;
            if (reading)
            {
                if (ReadingTask)
                    return;
                ReadingTask = true;
                // A Thread object can be started only once, so a thread that has already run is
                // replaced by a new one before restarting.
                if ((_threadReading.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
                    _threadReading = new Thread(Read) {IsBackground = true, Priority = ThreadPriority.Highest};
                _threadReading.Start();
            }
            else
            {
                if (!ReadingTask)
                    return;
                ReadingTask = false;
                // Gives the loop up to one second to see ReadingTask false and exit; a thread
                // still running after that is aborted.
                if (_threadReading.IsAlive)
                    _threadReading.Join(1000);
                if (_threadReading.IsAlive)
                    _threadReading.Abort();
            }
        }

        private void Create(Task task, Access access, bool isActive, int refreshTime)
        {
            // Prevents a second variable from being created while one exists; the Disconnected
            // handler resets it to null.
            if (_variable != null)
                return;
            _variable = new Variable(task, Sps2Pc) {Address = Sps2Pc, Access = access, Active = isActive, RefreshTime = refreshTime, Polling = true};
            _variable.Connected += Connected;
            _variable.Disconnected += Disconnected;
            _variable.Error += Error;
            if (_threadReading == null)
                _variable.ValueChanged += ValueChanged;
            _variable.Connect();
            _properties.AddObservableProperties(_variable);
            // The callback runs only if a registered recipient executes it; otherwise
            // SawBladeJutoutType keeps its previous value.
            Messenger.Default.Send(new NotificationMessageAction<int>("GetSawBladeJutoutType", value => { SawBladeJutoutType = value; }));

            //Override CutHeight Property Converter
            if (SawBladeJutoutType == 1)
            {
                // Registers for diameter updates only in this mode; Disconnect unregisters under
                // the same condition.
                Messenger.Default.Register<NotificationMessage<double>>(this, OnMessage);
                // The CutHeight property is replaced only when it is a PviPropertyEx<int, double>;
                // other property types keep their converter.
                var p = _properties.Find(PviBaseVars.CutHeight.ToString());
                var p2 = p.Value as PviPropertyEx<int, double>;
                if (p2 != null)
                {
                    // Defaults used when no recipient answers the following messages.
                    var overhangResolution = 750;
                    var overhangAxisDistance = 562.0;
                    var sawBladeDiameterCorrection = 0.0;

                    Messenger.Default.Send(new NotificationMessageAction<double>("GetSawbladeDiameter", value => { SawbladeDiameter = value; }));
                    Messenger.Default.Send(new NotificationMessageAction<double>("GetSawBladeJutoutAxisDistance", value => { overhangAxisDistance = value; }));
                    Messenger.Default.Send(new NotificationMessageAction<double>("GetSawBladeJutoutResolution", value => { overhangResolution = (int) value; }));

                    // The raw value is mirrored around 31000 before conversion, e.g. 1000 gives
                    // 30000, 31000 gives 0 and 61000 gives -30000; the resolution and axis
                    // distance are captured at this point, while SawbladeDiameter is read at call
                    // time.
                    Converter<int, double> c = val => new PviConverter(overhangResolution, overhangAxisDistance, sawBladeDiameterCorrection).ConvertDigitsToMm(31000 - val, SawbladeDiameter);
                    p2.ChangeConverter(c);

                    Loggers.GetLoggerFor(typeof(PviReadVars)).Error.Write(
                        "Use new converter for SawBladeJutoutType = 1 with d={0}, resolution={1}, axisDistance={2}".FormatWith(SawbladeDiameter, overhangResolution, overhangAxisDistance));

                    //Test modified converter
                    var converter = new PviConverter(overhangResolution, overhangAxisDistance, sawBladeDiameterCorrection);
                    // Converts sample digit values to millimetres and back with the current
                    // diameter and writes each round trip to the log.
                    var d = SawbladeDiameter;
                    var dIn = 1000;
                    var mm = converter.ConvertDigitsToMm(31000 - dIn, d);
                    var dOut = converter.ConvertMmToDigits(mm, false, false, 40d, d);
                    Loggers.GetLoggerFor(typeof(PviReadVars)).Error.Write("Test new converter with d={0}, dIn={1}, mm={2}, dOut={3}".FormatWith(d, dIn, mm, dOut));
                    dIn = 31000;
                    mm = converter.ConvertDigitsToMm(31000 - dIn, d);
                    dOut = converter.ConvertMmToDigits(mm, false, false, 40d, d);
                    Loggers.GetLoggerFor(typeof(PviReadVars)).Error.Write("Test new converter with d={0}, dIn={1}, mm={2}, dOut={3}".FormatWith(d, dIn, mm, dOut));
                    dIn = 61000;
                    mm = converter.ConvertDigitsToMm(31000 - dIn, d);
                    dOut = converter.ConvertMmToDigits(mm, false, false, 40d, d);
                    Loggers.GetLoggerFor(typeof(PviReadVars)).Error.Write("Test new converter with d={0}, dIn={1}, mm={2}, dOut={3}".FormatWith(d, dIn, mm, dOut));

                    // Same round trip starting from millimetres, for values on both sides of zero.
                    var mmIn = -200.0;
                    dIn = converter.ConvertMmToDigits(mmIn, false, false, 40d, d);
                    var mmOut = converter.ConvertDigitsToMm(31000 - dIn, d);
                    dOut = converter.ConvertMmToDigits(mmOut, false, false, 40d, d);
                    Loggers.GetLoggerFor(typeof(PviReadVars)).Error.Write("Test new converter with mmIn={0}, dIn={1}, mmOut={2}, dOut={3}".FormatWith(mmIn, dIn, mmOut, dOut));

                    mmIn = 200.0;
                    dIn = converter.ConvertMmToDigits(mmIn, false, false, 40d, d);
                    mmOut = converter.ConvertDigitsToMm(31000 - dIn, d);
                    dOut = converter.ConvertMmToDigits(mmOut, false, false, 40d, d);
                    Loggers.GetLoggerFor(typeof(PviReadVars)).Error.Write("Test new converter with mmIn={0}, dIn={1}, mmOut={2}, dOut={3}".FormatWith(mmIn, dIn, mmOut, dOut));

                    dIn = 5078;
                    mmOut = converter.ConvertDigitsToMm(31000 - dIn, d);
                }
            }

            // After the base properties, each registered IPviPropertiesService may add its own
            // properties bound to the same variable.
            var plugins = ApplicationServices.GetServices<IPviPropertiesService>();
            if (plugins == null)return;
            foreach (var plugin in plugins)
                plugin.AddObservableProperties(_properties, _variable);
        }

        /// <summary>
        /// Reacts only to "SetSawbladeDiameter": it stores the new diameter and rereads CutHeight
        /// so observers get the value converted with it.
        /// </summary>
        private void OnMessage(NotificationMessage<double> msg)
        {
            if (msg.Notification != "SetSawbladeDiameter") return;
            SawbladeDiameter = ((GenericMessage<double>) msg).Content;
            var p = _properties.Find(PviBaseVars.CutHeight.ToString());
            var p2 = p.Value as PviPropertyEx<int, double>;
            if (p2 == null) return;
            p2.ReadValue();
        }

        public void AddPviDiagnoseProperties(LocationModuls moduls)
        {
            // Diagnostic properties are added only while the variable exists and is connected;
            // otherwise the call does nothing.
            if (_variable == null || !_variable.IsConnected) return;
            _diagnoseProperties.AddPviDiagnoseProperties(moduls, _variable);
        }

        public void RemovePviDiagnoseProperties()
        {
            if (_diagnoseProperties.Count > 0)
                _diagnoseProperties.Clear();
        }

        public void Disconnect()
        {
            if (_variable == null) return;
            // Connected and Disconnected remain subscribed so the Disconnected handler can still
            // run after the call below and release the variable.
            _variable.Error -= Error;
            if (_threadReading == null)
                _variable.ValueChanged -= ValueChanged;
            _variable.Disconnect();
            if (SawBladeJutoutType == 1)
                Messenger.Default.Unregister<NotificationMessage<double>>(this, OnMessage);
        }

        #region Event Functions

        private void Connected(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(PviReadVars)).Info.Write("VARIABLE Connected: " + e.Name);
            ConnectionEvent?.RaiseWith(sender, new DataEventArgs<bool>(true));
        }

        private void Disconnected(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(PviReadVars)).Info.Write("VARIABLE Disconnected: " + e.Name);
            // With no ConnectionEvent subscriber the handler only logs, and the variable is
            // neither removed nor disposed.
            if (ConnectionEvent == null) return;
            _variable.Connected -= Connected;
            _variable.Disconnected -= Disconnected;
            // Handlers are detached and the variable removed and disposed before null is assigned,
            // which lets Create build a new variable later.
            _variable.Remove();
            _variable.Dispose();
            _variable = null;
            ConnectionEvent?.RaiseWith(sender, new DataEventArgs<bool>(false));
        }

        private void Error(object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(PviReadVars)).Error.Write("VARIABLE Error: {0} {1}", e.Name, e.ErrorText);
            // Wraps the PVI error code, text and object name in a PviError for subscribers.
            ErrorEvent.RaiseWith(sender, new DataEventArgs<PviError>(PviError.Create(e.ErrorCode, e.ErrorText, e.Name)));
        }

        private void Read()
        {
            while (ReadingTask)
            {
                // Passes no changed-member list, unlike ValueChanged, which passes the members
                // reported by the variable.
                _properties.ReadAndUpdateObserver(UpdatePropertyEvent, (string[]) null);
                _diagnoseProperties.ReadAndUpdateObserver((string[]) null);
                Thread.Sleep(50);
            }
        }

        private void ValueChanged(object sender, VariableEventArgs e)
        {
            // Event-driven path, used only when no polling thread was created; it forwards the
            // members PVI reported as changed.
            _properties.ReadAndUpdateObserver(UpdatePropertyEvent, e.ChangedMembers);
            _diagnoseProperties.ReadAndUpdateObserver(e.ChangedMembers);
        }

        #endregion

        #region Public ReadAndUpdateObserver(s) Functions

        /// <summary>
        /// Updates a single property; refreshValue is passed unchanged to the property collection.
        /// </summary>
        public void ReadAndUpdateObserver(PviBaseDefinition propertyDefinition, bool refreshValue)
        {
            _properties.ReadAndUpdateObserver(UpdatePropertyEvent, propertyDefinition, refreshValue);
        }

        public void ReadAndUpdateObservers(PviBaseDefinition[] propertyDefinitions, bool refreshValue)
        {
            // Handles the definitions one at a time in array order, each raising its own update.
            foreach (var propertyDefinition in propertyDefinitions)
                ReadAndUpdateObserver(propertyDefinition, refreshValue);
        }

        #endregion
    }
}
