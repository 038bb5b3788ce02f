/*
 * Sends driver commands to the PLC through ten PVI Variable objects, one per slot
 * "PCzurSPS.Befehl[i]", all created and connected by the constructor. Connection state reaches
 * subscribers through ConnectionEvent only when the slot 9 variable connects or disconnects, and
 * every variable error is logged and forwarded through ErrorEvent. WriteCommand picks a slot
 * round-robin and writes the set values, page, command and handshake flags into that slot's
 * structure. When value checking is on, it then polls with dispatcher pumping until the
 * ValueWritten callback marks that variable as written or the timeout passes; otherwise it sleeps
 * 50 ms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using BR.AN.PviServices;
using Soldetia.PC7000.Driver.Interface;
using Soldetia.PC7000.Driver.Interface.Definitions;
using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.PC7000.Driver.PviCommunication
{
    public class PviWriteVarsBlock : IPviWriteVars
    {
        /// <summary>
        /// Holds the PVI variable of one command slot; Cmd is null before Create and again after
        /// Disconnect.
        /// </summary>
        private class Command
        {
            public Variable Cmd;

            public Command()
            {
                Cmd = null;
            }
        }

        /// <summary>Enthält die Kommandovariablennamen des Treibers.</summary>
        private enum Commands
        {
            /// <summary>Kommandovariable</summary>
            [Description("PCzurSPS.Befehl[{0}]")]
            Command,
            /// <summary>Kommandobestätigung</summary>
            [Description("PCzurSPS.Befehl_Quittung[{0}]")]
            CommandReceipt
        }

        /// <summary>Enthält die Kommandostruktur für den Treiber.</summary>
        private enum CommandVars
        {
            /// <summary>PC akzeptiert, wenn gleich "BefehlQuittung" SPS</summary>
            [Description("geschrieben")]
            Written,
            /// <summary>SPS akzeptiert</summary>
            [Description("gelesen")]
            Readed,
            /// <summary>Seite</summary>
            [Description("SeiteNr")]
            Page,
            /// <summary>Kommando</summary>
            [Description("was")]
            Cmd,
            /// <summary>Kommandowert</summary>
            [Description("Sollwert[0]")]
            Value0,
            /// <summary>Kommandowert</summary>
            [Description("Sollwert[1]")]
            Value1,
            /// <summary>Kommandowert</summary>
            [Description("Sollwert[2]")]
            Value2,
            /// <summary>Kommandowert</summary>
            [Description("Sollwert[3]")]
            Value3,
            /// <summary>Kommandowert</summary>
            [Description("Sollwert[4]")]
            Value4,
            /// <summary>Kommandowert</summary>
            [Description("Sollwert[5]")]
            Value5,
            /// <summary>Kommandowert</summary>
            [Description("Stringwert")]
            Value6
        }

        /// <summary>
        /// When true, ValueWritten is attached to every slot and WriteCommand waits for it; when
        /// false, WriteCommand sleeps a fixed 50 ms instead.
        /// </summary>
        private readonly bool _checkValueWritten;
        /// <summary>
        /// Wait limit in milliseconds for the ValueWritten confirmation, turned into a TimeSpan in
        /// WriteCommand.
        /// </summary>
        private readonly int _timeout;
        /// <summary>
        /// Next slot to use, taking the values 0 to 10; GetNextFreeCommandIndex resets 10 to 0.
        /// </summary>
        private int _cmdIndex;
        private bool _variablesConnected;
        /// <summary>
        /// Last variable reported by ValueWritten; IsValueWritten compares against it by reference.
        /// </summary>
        private Variable _writtenCmdVar;

        /// <summary>
        /// Ten slots, where index i is bound to the PLC address with [i].
        /// </summary>
        private readonly Command[] _pviCommand;
        /// <summary>
        /// Name of the slot 9 variable; only its connect and disconnect events change
        /// _variablesConnected.
        /// </summary>
        private string _lastVariable;

        public event EventHandler ConnectionEvent;
        public event EventHandler ErrorEvent;

        /// <summary>
        /// The slots are filled with empty Command objects first, because Create checks each Cmd
        /// for null.
        /// </summary>
        public PviWriteVarsBlock(Task task, Access access, bool isActive, int refreshTime, bool writeValueAuto, int timeout, bool checkValueWritten)
        {
            _timeout = timeout;
            _checkValueWritten = checkValueWritten;
            // Clamps the refresh time, so for example -5 becomes -1.
            if (refreshTime < -1)
                refreshTime = -1;

            _pviCommand = new Command[10];
            for (Int32 i = 0; i < _pviCommand.Length; i++)
                _pviCommand[i] = new Command();

            _variablesConnected = false;

            // Create must run before Connect, since Connect calls Cmd.Connect on each slot without
            // a null check.
            Create(task, access, isActive, refreshTime, writeValueAuto);
            Connect();
        }

        private void Create(Task task, Access access, bool isActive, int refreshTime, bool writeValueAuto)
        {
            for (int i = 0; i < _pviCommand.Length; i++)
            {
                // An already created variable is kept as it is, together with its handlers.
                if (_pviCommand[i].Cmd != null) continue;

                // For i = 3 this gives "PCzurSPS.Befehl[3]", which is used both as the variable
                // name and as its address.
                var cmdName = string.Format(EnumUtil.GetDescription(Commands.Command), i);
                _pviCommand[i].Cmd = new Variable(task, cmdName)
                {
                    Address = cmdName,
                    Access = access,
                    Active = isActive,
                    RefreshTime = refreshTime,
                    WriteValueAutomatic = writeValueAuto
                };

                _pviCommand[i].Cmd.Connected += Connected;
                _pviCommand[i].Cmd.Disconnected += Disconnected;
                _pviCommand[i].Cmd.Error += Error;
                if (_checkValueWritten)
                {
                    _pviCommand[i].Cmd.ValueWritten += ValueWritten;
                }
                // Only i = 9 reaches this branch.
                if (i == _pviCommand.Length - 1)
                {
                    _lastVariable = cmdName;
                }
            }
        }

        private void Connect()
        {
            foreach (Command cmd in _pviCommand)
                cmd.Cmd.Connect();
        }

        /// <summary>
        /// Leaves the Disconnected handler attached so that Disconnected can remove and dispose
        /// each variable once PVI reports it. Setting Cmd to null makes a second call skip every
        /// slot.
        /// </summary>
        public void Disconnect()
        {
            foreach (Command cmd in _pviCommand)
            {
                if (cmd.Cmd == null) continue;
                cmd.Cmd.Connected -= Connected;
                cmd.Cmd.Error -= Error;
                if (_checkValueWritten)
                {
                    cmd.Cmd.ValueWritten -= ValueWritten;
                }
                cmd.Cmd.Disconnect();
                cmd.Cmd = null;
            }
        }

        #region EventHandler

        /// <summary>
        /// Returns without logging when nobody subscribes to ConnectionEvent. Otherwise it raises
        /// the event with true only for the slot 9 variable.
        /// </summary>
        private void Connected(Object sender, PviEventArgs e)
        {
            if (ConnectionEvent == null) return;
            Loggers.GetLoggerFor(typeof(PviWriteVarsBlock)).Info.Write("VARIABLE Connected: " + e.Name);
            if (e.Name.Equals(_lastVariable))
            {
                _variablesConnected = true;
                ConnectionEvent.RaiseWith(sender, new DataEventArgs<Boolean>(_variablesConnected));
            }
        }

        /// <summary>
        /// Removes and disposes the sending variable and unhooks this handler from it. For slot 9
        /// it raises ConnectionEvent with false.
        /// </summary>
        private void Disconnected(Object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("VARIABLE Disconnected: " + e.Name);
            if (sender is Variable variable)
            {
                variable.Disconnected -= Disconnected;
                variable.Remove();
                variable.Dispose();
                if (e.Name.Equals(_lastVariable))
                {
                    _variablesConnected = false;
                    ConnectionEvent.RaiseWith(sender, new DataEventArgs<Boolean>(_variablesConnected));
                }
            }
        }

        /// <summary>
        /// Wraps the PVI error code, text and variable name into a PviError for ErrorEvent
        /// subscribers.
        /// </summary>
        private void Error(Object sender, PviEventArgs e)
        {
            Loggers.GetLoggerFor(typeof(PviWriteVarsBlock)).Error.Write("VARIABLE Error: {0} {1}", e.Name, e.ErrorText);
            ErrorEvent.RaiseWith(sender, new DataEventArgs<PviError>(
                PviError.Create(e.ErrorCode, e.ErrorText, e.Name)));
        }

        /// <summary>
        /// Records the sender as the most recently written variable, which ends the polling in
        /// WriteCommand, and logs its name and value.
        /// </summary>
        private void ValueWritten(Object sender, PviEventArgs e)
        {
            if (e != null)
            {
                _writtenCmdVar = (Variable)sender;
                string str = "{0} = {1}".FormatWith(_writtenCmdVar.Name, _writtenCmdVar.Value.ToString(CultureInfo.InvariantCulture));

                Loggers.GetLoggerFor(typeof(PviWriteVarsBlock)).Info.Write(@"ValueWritten {0}".FormatWith(str));
            }
        }

        #endregion

        #region Write-Methoden

        /// <summary>
        /// Sets each structure member of the slot variable. The payload values go first, then page
        /// and command, and the readed and written flags last. Value6 is only set when it is not
        /// null, so an earlier string stays in place otherwise.
        /// </summary>
        private void WriteCommandValues(int index, bool written, bool readed, UInt32 pageNr, UInt32 cmd, double value0, double value1, double value2, double value3, double value4, double value5, string value6 = null)
        {
            Variable var = _pviCommand[index].Cmd;

            try
            {
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Value0), value0);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Value1), value1);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Value2), value2);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Value3), value3);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Value4), value4);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Value5), value5);
                if (value6 != null)
                    PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Value6), value6);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Page), pageNr);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Cmd), cmd);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Readed), readed);
                PviWriteVariables.WriteValueAs(var, EnumUtil.GetDescription<CommandVars>(CommandVars.Written), written);

                // Without automatic writing, this single WriteValue call transfers all members set
                // above.
                if (!var.WriteValueAutomatic)
                    var.WriteValue();
            }
            catch(NullReferenceException ex)
            {
                Loggers.GetLoggerFor(typeof(PviWriteVarsBlock)).Error.Write(@"WriteCommandValues[{0}]: {1}".FormatWith(var.Name, ex.Message));
            }
        }

        /// <summary>
        /// Returns the slots in turn. After 9 is returned, _cmdIndex is 10, so the next call resets
        /// it and returns 0.
        /// </summary>
        private int GetNextFreeCommandIndex()
        {
            if (_cmdIndex > 9)
                _cmdIndex = 0;

            return _cmdIndex++;
        }

        /// <summary>
        /// Each round pumps the dispatcher, sleeps 10 ms and then evaluates the task, counting 10
        /// ms per round. A 100 ms span therefore allows at most 10 tries, and a zero span allows
        /// none and returns false. Time spent in DoEvents is not counted.
        /// </summary>
        public bool RetryUntilSuccessOrTimeout(Func<bool> task, TimeSpan timeSpan)
        {
            bool success = false;
            for (int waitCounter = 0; !success && waitCounter < timeSpan.TotalMilliseconds; waitCounter += 10)
            {
                DoEvents();
                Thread.Sleep(10);
                success = task.Invoke();
            }

            return success;
        }

        private static void DoEvents()
        {
            // A synchronous Invoke of an empty delegate at Background priority returns only after
            // queued dispatcher work of higher priority has run, which can include callbacks that
            // set _writtenCmdVar.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
        }

        /// <summary>
        /// Writes with written = true and readed = false. On timeout it only logs and returns, so
        /// the caller gets no signal of failure.
        /// </summary>
        public void WriteCommand(UInt32 pageNr, UInt32 cmd, double value0, double value1, double value2, double value3, double value4, double value5, string value6 = null)
        {
            int index = GetNextFreeCommandIndex();
            WriteCommandValues(index, true, false, pageNr, cmd, value0, value1, value2, value3, value4, value5, value6);
            if (_checkValueWritten)
            {
                // The lambda reads the slot's current variable on each try, so a slot emptied by
                // Disconnect is compared as null.
                if (!RetryUntilSuccessOrTimeout(() => IsValueWritten(_pviCommand[index].Cmd), TimeSpan.FromMilliseconds(_timeout)))
                {
                    Loggers.GetLoggerFor(typeof(PviWriteVars)).Error.Write(@"Timeout IsValueWritten(_pviCommand[{0}].Cmd): {1}ms".FormatWith(index, _timeout));
                    return;
                }
            }
            else
            {
                Thread.Sleep(50);
            }
        }

        private bool IsValueWritten(Variable variable)
        {
            // Uses reference equality, so it becomes true once ValueWritten has last reported
            // exactly this slot's Variable object.
            return variable == _writtenCmdVar;
        }

        #endregion
    }
}
