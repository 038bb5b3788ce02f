/*
 * Writes commands to a controller through B&R PVI variables, using ten command slots that are
 * filled in turn. The constructor builds and connects 110 Variable objects, 11 per slot (written
 * and read flags, page, command number, text and six setpoints), named from the templates in
 * Commands. Their connect, disconnect and error callbacks are passed on as ConnectionEvent and
 * ErrorEvent. Each public WriteCommand call takes the next slot, writes the payload and sets the
 * slot's written flag last. It then polls until the ValueWritten callback reports that flag,
 * pumping the WPF dispatcher between polls, or else just sleeps 50 ms.
 */
namespace Soldetia.PC7000.Driver.PviCommunication {
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;
    using BR.AN.PviServices;
    using Soldetia.PC7000.Driver.Interface;
    using Soldetia.PC7000.Driver.Interface.Definitions;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.Common.Extensions;
    using static Soldetia.Shared.Common.EventHandlerExtensions;

    /// <summary>
    /// PviVariablen zum Schreiben von Komandozeilen
    /// </summary>
    public class PviWriteVars : IPviWriteVars {
        /// <summary>
        /// Flag values that ConvertBoolToInt writes to the written and read variables: 255 for
        /// true, 0 for false.
        /// </summary>
        private const int VarTrue = 255;
        private const int VarFalse = 0;

        /// <summary>
        /// Name of the last variable Create builds, slot 9 setpoint 5. Its Connected or
        /// Disconnected callback alone switches the reported connection state of the whole set.
        /// </summary>
        private string _lastVariable; //letzte Variable
        /// <summary>
        /// Chooses how WriteCommand waits. When true, the ValueWritten handler is attached to every
        /// written flag and the call polls for it. When false, the handler is never attached and
        /// the call sleeps a fixed 50 ms.
        /// </summary>
        private readonly bool _checkValueWritten;

        /// <summary>
        /// Slot that GetNextCommandIndex hands out next. It starts at 0 and cycles through 0 to 9.
        /// </summary>
        private int _cmdIndex; //Startindex für die Pv-Variablen in der Pv-Variablenliste
        private bool _variablesConnected;
        /// <summary>
        /// Set by the ValueWritten handler to the variable that reported a write. Only written-flag
        /// variables carry that handler, so this is always some slot's written flag or null.
        /// </summary>
        private Variable _writtenCmdVar; //Variable, die geschrieben wurde
        /// <summary>
        /// Also serves as the loop bound in RetryUntilSuccessOrTimeout, about one poll per 10 ms of
        /// it.
        /// </summary>
        private readonly int _timeout; //Timeout für ValueWritten

        /// <summary>
        /// Ten slots. GetNextCommandIndex wraps after index 9, so the array length and that bound
        /// must stay equal.
        /// </summary>
        private readonly Command[] _pviCommand; //Pv-Variablenliste

        /// <summary>
        /// Ereignis für geänderten Verbindungsstatus
        /// </summary>
        public event EventHandler ConnectionEvent;

        /// <summary>
        /// Ereignis für einen PVI-Fehler
        /// </summary>
        public event EventHandler ErrorEvent;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="task"><see cref="Task" />-Objekt</param>
        /// <param name="access">Zugriff auf die Datenknoten</param>
        /// <param name="isActive">aktiv (true)</param>
        /// <param name="refreshTime">Abfragezeit in ms (-1 = Zyklustime des Task)</param>
        /// <param name="writeValueAuto">Nach einer Änderung des lokalen Wertes automatisch schreiben (true)</param>
        /// <param name="timeout">Timeout für ValueWritten in ms</param>
        /// <param name="checkValueWritten">true = prüfen ob ValueWritten, sonst nur 50ms pausieren</param>
        public PviWriteVars(Task task, Access access, bool isActive, int refreshTime, bool writeValueAuto, int timeout, bool checkValueWritten) {
            _timeout = timeout;
            // Values below -1 are raised to -1, which per the parameter doc means the task's cycle
            // time.
            if (refreshTime < -1) {
                refreshTime = -1;
            }

            _checkValueWritten = checkValueWritten;

            // Each Command starts with all variables null, so Create fills every field on this
            // first call.
            _pviCommand = new Command[10]; //Pv-Variablenliste
            for (int i = 0; i < _pviCommand.Length; i++) {
                _pviCommand[i] = new Command();
            }

            _variablesConnected = false;

            // Create must run before Connect, because Connect calls Connect on every field without
            // a null check.
            Create(task, access, isActive, refreshTime, writeValueAuto);
            Connect();
        }

        private void Create(Task task, Access access, bool isActive, int refreshTime, bool writeValueAuto) {
            for (int index = 0; index < _pviCommand.Length; index++) {
                // Each block builds a variable only if its field is still null. It uses the
                // formatted name as both name and address and gives it the same access, active,
                // refresh and auto-write settings.
                if (_pviCommand[index].Written == null) {
                    // The Description template holds the slot index. For example, index 3 gives
                    // "PCzurSPS.Befehl[3].geschrieben".
                    string nameWritten = string.Format(EnumUtil.GetDescription(Commands.Written), index);
                    _pviCommand[index].Written = new Variable(task, nameWritten) {
                        Address = nameWritten,
                        Access = access,
                        Active = isActive,
                        RefreshTime = refreshTime,
                        WriteValueAutomatic = writeValueAuto
                    };
                    _pviCommand[index].Written.Connected += Connected;
                    _pviCommand[index].Written.Disconnected += Disconnected;
                    _pviCommand[index].Written.Error += Error;
                    // Only the written flag gets ValueWritten, because it is the one variable
                    // WriteCommand waits on.
                    if (_checkValueWritten) {
                        _pviCommand[index].Written.ValueWritten += ValueWritten;
                    }
                }

                if (_pviCommand[index].Readed == null) {
                    string nameReaded = string.Format(EnumUtil.GetDescription(Commands.Readed), index);
                    _pviCommand[index].Readed = new Variable(task, nameReaded) {
                        Address = nameReaded,
                        Access = access,
                        Active = isActive,
                        RefreshTime = refreshTime,
                        WriteValueAutomatic = writeValueAuto
                    };
                    _pviCommand[index].Readed.Connected += Connected;
                    _pviCommand[index].Readed.Disconnected += Disconnected;
                    _pviCommand[index].Readed.Error += Error;
                }

                if (_pviCommand[index].Page == null) {
                    string namePage = string.Format(EnumUtil.GetDescription(Commands.Page), index);
                    _pviCommand[index].Page = new Variable(task, namePage) {
                        Address = namePage,
                        Access = access,
                        Active = isActive,
                        RefreshTime = refreshTime,
                        WriteValueAutomatic = writeValueAuto
                    };
                    _pviCommand[index].Page.Connected += Connected;
                    _pviCommand[index].Page.Disconnected += Disconnected;
                    _pviCommand[index].Page.Error += Error;
                }

                if (_pviCommand[index].Cmd == null) {
                    string nameCmd = string.Format(EnumUtil.GetDescription(Commands.Cmd), index);
                    _pviCommand[index].Cmd = new Variable(task, nameCmd) {
                        Address = nameCmd,
                        Access = access,
                        Active = isActive,
                        RefreshTime = refreshTime,
                        WriteValueAutomatic = writeValueAuto
                    };
                    _pviCommand[index].Cmd.Connected += Connected;
                    _pviCommand[index].Cmd.Disconnected += Disconnected;
                    _pviCommand[index].Cmd.Error += Error;
                }

                if (_pviCommand[index].Text == null) {
                    string nameText = string.Format(EnumUtil.GetDescription(Commands.Text), index);
                    _pviCommand[index].Text = new Variable(task, nameText) {
                        Address = nameText,
                        Access = access,
                        Active = isActive,
                        RefreshTime = refreshTime,
                        WriteValueAutomatic = writeValueAuto
                    };
                    _pviCommand[index].Text.Connected += Connected;
                    _pviCommand[index].Text.Disconnected += Disconnected;
                    _pviCommand[index].Text.Error += Error;
                }

                for (int index1 = 0; index1 < _pviCommand[index].Values.Length; index1++) {
                    // Two placeholders here: slot and setpoint. Index 3 with index1 2 gives
                    // "PCzurSPS.Befehl[3].Sollwert[2]".
                    string nameValue = string.Format(EnumUtil.GetDescription(Commands.Values), index, index1);
                    if (_pviCommand[index].Values[index1] == null) {
                        _pviCommand[index].Values[index1] = new Variable(task, nameValue) {
                            Address = nameValue,
                            Access = access,
                            Active = isActive,
                            RefreshTime = refreshTime,
                            WriteValueAutomatic = writeValueAuto
                        };
                        _pviCommand[index].Values[index1].Connected += Connected;
                        _pviCommand[index].Values[index1].Disconnected += Disconnected;
                        _pviCommand[index].Values[index1].Error += Error;
                    }

                    // This is true only on the very last iteration of both loops, so _lastVariable
                    // ends up as slot 9's setpoint 5, which is also the last variable that Connect
                    // connects.
                    if (index == _pviCommand.Length - 1 && index1 == _pviCommand[index].Values.Length - 1) {
                        _lastVariable = nameValue;
                    }
                }
            }
        }

        private void Connect() {
            // Connects every slot in array order. Within a slot the setpoints come last, so the
            // variable in _lastVariable is the final Connect call.
            foreach (Command item in _pviCommand) {
                item.Written.Connect();
                item.Readed.Connect();
                item.Cmd.Connect();
                item.Page.Connect();
                item.Text.Connect();
                foreach (Variable item1 in item.Values) {
                    item1.Connect();
                }
            }
        }

        /// <summary>
        /// Trennt alle Pv-Variablen
        /// </summary>
        public void Disconnect() {
            // The Connected and Error handlers are removed here, but Disconnected stays attached.
            // That handler still runs for each variable, then unhooks itself, removes and disposes
            // it.
            foreach (Command item in _pviCommand) {
                if (item.Written != null) {
                    item.Written.Connected -= Connected;
                    item.Written.Error -= Error;
                    // ValueWritten was attached only when this flag was set, so it is removed
                    // under the same condition.
                    if (_checkValueWritten) {
                        item.Written.ValueWritten -= ValueWritten;
                    }

                    item.Written.Disconnect();
                    // Fields are set to null, so later writes hit a NullReferenceException. The
                    // write helpers catch it and log it.
                    item.Written = null;
                }

                if (item.Readed != null) {
                    item.Readed.Connected -= Connected;
                    item.Readed.Error -= Error;
                    item.Readed.Disconnect();
                    item.Readed = null;
                }

                if (item.Cmd != null) {
                    item.Cmd.Connected -= Connected;
                    item.Cmd.Error -= Error;
                    item.Cmd.Disconnect();
                    item.Cmd = null;
                }

                if (item.Page != null) {
                    item.Page.Connected -= Connected;
                    item.Page.Error -= Error;
                    item.Page.Disconnect();
                    item.Page = null;
                }

                if (item.Text != null) {
                    item.Text.Connected -= Connected;
                    item.Text.Error -= Error;
                    item.Text.Disconnect();
                    item.Text = null;
                }

                for (int index = 0; index < item.Values.Length; index++) {
                    if (item.Values[index] != null) {
                        item.Values[index].Connected -= Connected;
                        item.Values[index].Error -= Error;
                        item.Values[index].Disconnect();
                        item.Values[index] = null;
                    }
                }
            }
        }

        #region Event

        private void Connected(object sender, PviEventArgs e) {
            // Nothing is logged or raised while nobody listens on ConnectionEvent.
            if (ConnectionEvent != null) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("VARIABLE Connected: " + e.Name);
                // Only the last variable's connection flips the state to true. The other variables
                // are logged but not tracked.
                if (e.Name.Equals(_lastVariable)) {
                    _variablesConnected = true;
                    DataEventArgs<bool> dataEvent = new DataEventArgs<bool>(_variablesConnected);
                    // Listeners receive DataEventArgs<bool> with true, and the connecting variable
                    // as sender.
                    ConnectionEvent.RaiseWith(sender, dataEvent);
                }
            }
        }

        private void Disconnected(object sender, PviEventArgs e) {
            Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("VARIABLE Disconnected: " + e.Name);
            // Runs for variables released by Disconnect as well as for disconnects coming from
            // PVI. In both cases the variable is unhooked, removed and disposed.
            Variable variable = sender as Variable;
            if (variable != null) {
                variable.Disconnected -= Disconnected;
                variable.Remove();
                variable.Dispose();

                // Mirror of Connected: only the last variable's disconnect raises ConnectionEvent,
                // here with false.
                if (e.Name.Equals(_lastVariable)) {
                    _variablesConnected = false;
                    DataEventArgs<bool> dataEvent = new DataEventArgs<bool>(_variablesConnected);
                    ConnectionEvent.RaiseWith(sender, dataEvent);
                }
            }
        }

        private void Error(object sender, PviEventArgs e) {
            Loggers.GetLoggerFor(typeof(PviWriteVars)).Error.Write("VARIABLE Error: {0} {1}", e.Name, e.ErrorText);
            // Forwards the PVI error code, text and variable name as a PviError inside
            // DataEventArgs.
            ErrorEvent.RaiseWith(sender, new DataEventArgs<PviError>(PviError.Create(e.ErrorCode, e.ErrorText, e.Name)));
        }

        private void ValueWritten(object sender, PviEventArgs e) {
            if (e != null) {
                // Records which written flag reported a write. IsValueWritten then compares
                // against this by reference.
                _writtenCmdVar = (Variable)sender;
                string s = "{0} = {1}".FormatWith(_writtenCmdVar.Name, _writtenCmdVar.Value.ToString(CultureInfo.InvariantCulture));
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("ValueWritten {0}".FormatWith(s));
            }
        }

        #endregion

        #region write command

        /// <summary>
        /// Writes the flag as 255 or 0 when connected. If the variable is not connected, nothing is
        /// written and no error is raised.
        /// </summary>
        private void WriteCommandWritten(int index, bool value) {
            try {
                if (_pviCommand[index].Written.IsConnected) {
                    _pviCommand[index].Written.Value = ConvertBoolToInt(value);
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandWritten: " + e.Message);
            }
        }

        private void WriteCommandReaded(int index, bool value) {
            try {
                if (_pviCommand[index].Readed.IsConnected) {
                    _pviCommand[index].Readed.Value = ConvertBoolToInt(value);
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandReaded: " + e.Message);
            }
        }

        private void WriteCommandPage(int index, uint value) {
            try {
                if (_pviCommand[index].Page.IsConnected) {
                    _pviCommand[index].Page.Value = value;
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandPage: " + e.Message);
            }
        }

        /// <summary>
        /// Writes the raw command number. The public WriteCommand calls it twice, first with 0 and
        /// then with the real command.
        /// </summary>
        private void WriteCommand(int index, uint value) {
            try {
                if (_pviCommand[index].Cmd.IsConnected) {
                    _pviCommand[index].Cmd.Value = value;
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommand: " + e.Message);
            }
        }

        /// <summary>
        /// Each setpoint is written in its own try block, so a null variable in one position does
        /// not stop the writes to the others.
        /// </summary>
        private void WriteCommandValues(int index, double value0, double value1, double value2, double value3, double value4,
            double value5, string value6) {
            try {
                if (_pviCommand[index].Values[0].IsConnected) {
                    _pviCommand[index].Values[0].Value = value0;
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandValues[0]: " + e.Message);
            }

            try {
                if (_pviCommand[index].Values[1].IsConnected) {
                    _pviCommand[index].Values[1].Value = value1;
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandValues[1]: " + e.Message);
            }

            try {
                if (_pviCommand[index].Values[2].IsConnected) {
                    _pviCommand[index].Values[2].Value = value2;
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandValues[2]: " + e.Message);
            }

            try {
                if (_pviCommand[index].Values[3].IsConnected) {
                    _pviCommand[index].Values[3].Value = value3;
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandValues[3]: " + e.Message);
            }

            try {
                if (_pviCommand[index].Values[4].IsConnected) {
                    _pviCommand[index].Values[4].Value = value4;
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandValues[4]: " + e.Message);
            }

            try {
                if (_pviCommand[index].Values[5].IsConnected) {
                    _pviCommand[index].Values[5].Value = value5;
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandValues[5]: " + e.Message);
            }

            try {
                // A null text leaves the slot's text variable unwritten, so it keeps the value
                // from the slot's earlier use. The six doubles are always written.
                if (value6 != null) {
                    if (_pviCommand[index].Text.IsConnected) {
                        _pviCommand[index].Text.Value = value6;
                    }
                }
            } catch (NullReferenceException e) {
                Loggers.GetLoggerFor(typeof(PviWriteVars)).Info.Write("WriteCommandValues[6]: " + e.Message);
            }
        }

        /// <summary>
        /// Befehl an die SPS schreiben und prüfen ob die Werte geschrieben wurden
        /// </summary>
        /// <param name="pageNr">Seitennummer</param>
        /// <param name="cmd">Befehlsnummer</param>
        /// <param name="value0">Parameter Wert1</param>
        /// <param name="value1">Parameter Wert2</param>
        /// <param name="value2">Parameter Wert3</param>
        /// <param name="value3">Parameter Wert4</param>
        /// <param name="value4">Parameter Wert5</param>
        /// <param name="value5">Parameter Wert6</param>
        /// <param name="value6">Parameter string</param>
        public void WriteCommand(uint pageNr, uint cmd, double value0, double value1, double value2, double value3, double value4, double value5, string value6 = null) {
            // Slots rotate, so ten calls in a row use ten different slots before slot 0 is reused.
            int index = GetNextCommandIndex();
            // The command number is cleared before setpoints, text and page are written. Until the
            // real number is written further down, the slot holds command 0 instead of the number
            // left from its earlier use.
            WriteCommand(index, 0u);
            WriteCommandValues(index, value0, value1, value2, value3, value4, value5, value6);
            WriteCommandPage(index, pageNr);
            WriteCommand(index, cmd);
            // The read flag is cleared and the written flag is set to 255 only after the whole
            // payload. The written flag is therefore the last value written to the slot.
            WriteCommandReaded(index, false);
            WriteCommandWritten(index, true);

            if (_checkValueWritten) {
                // Succeeds once the ValueWritten callback has recorded this slot's written flag.
                // If the flag was not connected and so not written, the wait runs until the
                // timeout and only logs an error.
                if (!RetryUntilSuccessOrTimeout(() => IsValueWritten(_pviCommand[index].Written), TimeSpan.FromMilliseconds(_timeout))) {
                    Loggers.GetLoggerFor(typeof(PviWriteVars)).Error.Write("Timeout IsValueWritten(_pviCommand[{0}].Cmd): {1}ms".FormatWith(index, _timeout));
                }
            }
            else {
                // Without ValueWritten checking there is no confirmation. The call just pauses 50
                // ms after the writes.
                Thread.Sleep(50);
            }
        }

        private int GetNextCommandIndex() {
            // After index 9 has been returned, _cmdIndex is 10, so the next call resets it to 0
            // and returns 0.
            if (_cmdIndex > 9) {
                _cmdIndex = 0;
            }

            return _cmdIndex++;
        }

        /// <summary>
        /// Prüft einen boolischen Ausdruck, bis ein Timeout auftritt oder der Ausdruck erfüllt wurde.
        /// </summary>
        /// <param name="task">
        /// Lambda Ausdruck der geprüft werden soll, bsp: Klasse.WasSuccessful(), Klasse.State == 0,
        /// i => i.Status !=Status.Stopped
        /// </param>
        /// <param name="timeSpan">Timeout-Dauer</param>
        public bool RetryUntilSuccessOrTimeout(Func<bool> task, TimeSpan timeSpan) {
            // Each pass pumps the dispatcher, sleeps 10 ms and then tests the condition, so the
            // first test comes after the first sleep. For example, 500 ms allows up to 50 tests. A
            // time span of 0 runs no test and returns false.
            bool success = false;
            // The counter adds a nominal 10 per pass and ignores the time spent in DoEvents and in
            // the condition, so the real wait can be longer than the time span.
            for (int i = 0; !(success) && (i < timeSpan.TotalMilliseconds); i += 10) {
                DoEvents();
                Thread.Sleep(10);
                success = task.Invoke();
            }
            return success;
        }

        private static void DoEvents() {
            // Synchronously runs an empty delegate at Background priority. Dispatcher work queued
            // at higher priority runs first, which lets callbacks waiting on the dispatcher run
            // between polls. This needs a running WPF Application.
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(delegate { }));
        }

        #endregion

        #region support method

        private bool IsValueWritten(Variable variable) {
            // Reference comparison with the variable last reported by ValueWritten. It is true
            // only when that variable is the one passed in.
            return variable == _writtenCmdVar;
        }

        private int ConvertBoolToInt(bool value) {
            return value ? VarTrue : VarFalse;
        }

        #endregion
        
        /// <summary>
        /// Holds the variables of one command slot: flags, page, command number, text and setpoints. Each
        /// field stays null until Create fills it and is cleared again by Disconnect.
        /// </summary>
        private class Command {
            public Variable Written;
            public Variable Readed;
            public Variable Page;
            public Variable Cmd;
            public Variable Text;
            /// <summary>
            /// Six setpoints, written in order from value0 to value5 of WriteCommand.
            /// </summary>
            public readonly Variable[] Values;

            public Command() {
                Written = null;
                Readed = null;
                Page = null;
                Cmd = null;
                Text = null;
                Values = new Variable[6];
                for (int i = 0; i < Values.Length; i++) {
                    Values[i] = null;
                }
            }
        }

        private enum Commands {
            /// <summary>
            /// {0} is the slot index. Values has a second placeholder {1} for the setpoint index.
            /// </summary>
            [Description("PCzurSPS.Befehl[{0}].geschrieben")] Written,
            [Description("PCzurSPS.Befehl[{0}].gelesen")] Readed,
            [Description("PCzurSPS.Befehl[{0}].SeiteNr")] Page,
            [Description("PCzurSPS.Befehl[{0}].was")] Cmd,
            [Description("PCzurSPS.Befehl[{0}].Stringwert")] Text,
            [Description("PCzurSPS.Befehl[{0}].Sollwert[{1}]")] Values
        }
    }
}
