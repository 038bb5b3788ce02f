/*
 * Backs a print-setup dialog. It copies a PrintJobSetupParam into bindable string and number
 * properties and offers option lists built from enum names, fixed tables, and the ports and print
 * queues found on the machine. The constructor stores the param and calls SetValues; the OK
 * command calls GetValues, sets DialogResult and closes the window. Enum-typed settings travel as
 * their names, converted with ToString or Enum.GetName in SetValues and parsed back with
 * Enum.Parse in GetValues. The chosen connection type and the selected tab index are kept in step
 * through CommunicationType, SelectedItem and SelectedIndex.
 */
namespace Soldetia.Shared.WPF.Controls.Dialogs
{
    #region Using
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO.Ports;
    using System.Net;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Soldetia.Shared.UIService.Interface;
    using Soldetia.Shared.WPF.Lib.ViewModel;
    using GalaSoft.MvvmLight.CommandWpf;
    using Neodynamic.SDK.Printing;
    using WinApi = Soldetia.Shared.Common.WinApi;
    #endregion

    /// <summary>
    /// Every settable property raises a change notification with its own name on each set; only
    /// CommunicationType, SelectedItem and SelectedIndex return early without notifying when the
    /// new value equals the old one.
    /// </summary>
    public class PrintJobDialogViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// The param that SetValues reads from and GetValues writes into, so edits reach the caller
        /// only through the OK path.
        /// </summary>
        private readonly PrintJobSetupParam _param;

        private string _selectedPrinter;
        private double _printerResolution;
        private string _selectedPrinterLanguage;
        private string _selectedSerialBaudRate;
        private string _selectedSerialPortName;
        private string _selectedSerialParity;
        private string _selectedSerialDataBits;
        private string _selectedSerialStopBits;
        private string _selectedSerialFlowControl;
        private string _selectedParallelPortName;
        private string _selectedPrintOrientation;
        private string _communicationType;
        private TabItem _selectedItem;
        private int _selectedIndex;
        private string _ipAddress;
        private int _ipPort;
        /// <summary>
        /// InitializeProperties adds printers through this field, so the collection instance is
        /// kept and observers of the collection see each added name rather than an
        /// InstalledPrinters change.
        /// </summary>
        private ObservableCollection<string> _installedPrinters = new ObservableCollection<string>();
        private ObservableCollection<string> _printerLanguage = new ObservableCollection<string>();
        private ObservableCollection<string> _serialBaudRate = new ObservableCollection<string>();
        private ObservableCollection<string> _serialPortNames = new ObservableCollection<string>();
        private ObservableCollection<string> _serialParity = new ObservableCollection<string>();
        private ObservableCollection<string> _serialDataBits = new ObservableCollection<string>();
        private ObservableCollection<string> _serialStopBits = new ObservableCollection<string>();
        private ObservableCollection<string> _serialFlowControl = new ObservableCollection<string>();
        private ObservableCollection<string> _parallelPortNames = new ObservableCollection<string>();
        private ObservableCollection<string> _printOrientation = new ObservableCollection<string>();
        private ObservableCollection<string> _communicationTypes = new ObservableCollection<string>();
        /// <summary>
        /// Starts at one copy; SetValues replaces it with the param's copy count.
        /// </summary>
        private int _printCopies = 1;
        private bool _hasSerialPort;
        private bool _hasParallelPort;
        #endregion

        #region Constructor

        /// <summary>
        /// SetValues runs right after the param is stored, so the selections reflect the param as
        /// soon as the object is constructed.
        /// </summary>
        public PrintJobDialogViewModel(PrintJobSetupParam param)
        {
            this._param = param;
            this.SetValues();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Plain auto-property without change notification; within this class only the OK command
        /// sets it to true.
        /// </summary>
        public bool DialogResult { get; set; }

        public ObservableCollection<string> InstalledPrinters
        {
            get => this._installedPrinters;
            set
            {
                this._installedPrinters = value;
                this.OnPropertyChanged("InstalledPrinters");
            }
        }

        public string SelectedPrinter
        {
            get => _selectedPrinter;
            set
            {
                this._selectedPrinter = value;
                this.OnPropertyChanged("SelectedPrinter");
            }
        }

        /// <summary>
        /// Copied to and from PrinterSettings.Dpi without conversion.
        /// </summary>
        public double PrinterResolution
        {
            get => this._printerResolution;
            set
            {
                this._printerResolution = value;
                this.OnPropertyChanged("PrinterResolution");
            }
        }

        public ObservableCollection<string> PrinterLanguage
        {
            get => this._printerLanguage;
            set
            {
                this._printerLanguage = value;
                this.OnPropertyChanged("PrinterLanguage");
            }
        }

        public string SelectedPrinterLanguage
        {
            get => _selectedPrinterLanguage;
            set
            {
                this._selectedPrinterLanguage = value;
                this.OnPropertyChanged("SelectedPrinterLanguage");
            }
        }

        public ObservableCollection<string> SerialBaudRate
        {
            get => this._serialBaudRate;
            set
            {
                this._serialBaudRate = value;
                this.OnPropertyChanged("SerialBaudRate");
            }
        }

        public string SelectedSerialBaudRate
        {
            get => _selectedSerialBaudRate;
            set
            {
                this._selectedSerialBaudRate = value;
                this.OnPropertyChanged("SelectedSerialBaudRate");
            }
        }

        public ObservableCollection<string> SerialPortNames
        {
            get => this._serialPortNames;
            set
            {
                this._serialPortNames = value;
                this.OnPropertyChanged("SerialPortNames");
            }
        }

        public string SelectedSerialPortName
        {
            get => _selectedSerialPortName;
            set
            {
                this._selectedSerialPortName = value;
                this.OnPropertyChanged("SelectedSerialPortName");
            }
        }

        public ObservableCollection<string> SerialParity
        {
            get => this._serialParity;
            set
            {
                this._serialParity = value;
                this.OnPropertyChanged("SerialParity");
            }
        }

        public string SelectedSerialParity
        {
            get => _selectedSerialParity;
            set
            {
                this._selectedSerialParity = value;
                this.OnPropertyChanged("SelectedSerialParity");
            }
        }

        public ObservableCollection<string> SerialDataBits
        {
            get => this._serialDataBits;
            set
            {
                this._serialDataBits = value;
                this.OnPropertyChanged("SerialDataBits");
            }
        }

        public string SelectedSerialDataBits
        {
            get => _selectedSerialDataBits;
            set
            {
                this._selectedSerialDataBits = value;
                this.OnPropertyChanged("SelectedSerialDataBits");
            }
        }

        public ObservableCollection<string> SerialStopBits
        {
            get => this._serialStopBits;
            set
            {
                this._serialStopBits = value;
                this.OnPropertyChanged("SerialStopBits");
            }
        }

        public string SelectedSerialStopBits
        {
            get => _selectedSerialStopBits;
            set
            {
                this._selectedSerialStopBits = value;
                this.OnPropertyChanged("SelectedSerialStopBits");
            }
        }

        public ObservableCollection<string> SerialFlowControl
        {
            get => this._serialFlowControl;
            set
            {
                this._serialFlowControl = value;
                this.OnPropertyChanged("SerialFlowControl");
            }
        }

        public string SelectedSerialFlowControl
        {
            get => _selectedSerialFlowControl;
            set
            {
                this._selectedSerialFlowControl = value;
                this.OnPropertyChanged("SelectedSerialFlowControl");
            }
        }

        public ObservableCollection<string> ParallelPortNames
        {
            get => this._parallelPortNames;
            set
            {
                this._parallelPortNames = value;
                this.OnPropertyChanged("ParallelPortNames");
            }
        }

        public string SelectedParallelPortName
        {
            get => this._selectedParallelPortName;
            set
            {
                this._selectedParallelPortName = value;
                this.OnPropertyChanged("SelectedParallelPortName");
            }
        }

        public ObservableCollection<string> PrintOrientation
        {
            get => this._printOrientation;
            set
            {
                this._printOrientation = value;
                this.OnPropertyChanged("PrintOrientation");
            }
        }

        public string SelectedPrintOrientation
        {
            get => _selectedPrintOrientation;
            set
            {
                this._selectedPrintOrientation = value;
                this.OnPropertyChanged("SelectedPrintOrientation");
            }
        }

        public ObservableCollection<string> CommunicationTypes
        {
            get => this._communicationTypes;
            set
            {
                this._communicationTypes = value;
                this.OnPropertyChanged("CommunicationTypes");
            }
        }

        public string CommunicationType
        {
            get => this._communicationType;
            set
            {
                // The equality guard ends the round trip in which a tab change sets
                // CommunicationType, that sets SelectedIndex, and the index change can select a
                // tab whose Tag carries the same name again.
                if (this._communicationType == value)
                {
                    return;
                }

                this._communicationType = value;
                // Tab positions depend on which port tabs exist: USB is 0, Network is 1, Serial is
                // 2 when a serial port was found, and Parallel starts at 3 and drops one for each
                // missing serial or parallel tab. For example, with no serial port but a parallel
                // port, Parallel maps to 3 - 1 = 2. A name matching none of the four leaves
                // SelectedIndex unchanged, though the change is still announced.
                if (this._communicationType == Neodynamic.SDK.Printing.CommunicationType.USB.ToString())
                {
                    this.SelectedIndex = 0;
                }
                else if (this._communicationType == Neodynamic.SDK.Printing.CommunicationType.Network.ToString())
                {
                    this.SelectedIndex = 1;
                }
                else if (this._communicationType == Neodynamic.SDK.Printing.CommunicationType.Serial.ToString())
                {
                    // The index uses HasSerialPort and HasParallelPort as they are at the moment
                    // of the set; changing those flags later does not recompute it.
                    this.SelectedIndex = this.HasSerialPort ? 2 : 1;
                }
                else if (this._communicationType == Neodynamic.SDK.Printing.CommunicationType.Parallel.ToString())
                {
                    var index = 3;
                    if (!this.HasSerialPort)
                    {
                        index--;
                    }

                    if (!this.HasParallelPort)
                    {
                        index--;
                    }

                    this.SelectedIndex = index;
                }

                this.OnPropertyChanged("CommunicationType");
            }
        }

        public TabItem SelectedItem
        {
            get => this._selectedItem;
            set
            {
                if (this._selectedItem == value)
                {
                    return;
                }

                this._selectedItem = value;

                // A null item keeps the previous CommunicationType.
                if (value != null)
                {
                    // The tab's Tag is read as a CommunicationType name; a Tag that is not a
                    // string becomes null through the as cast, and a null CommunicationType later
                    // makes Enum.Parse in GetValues throw.
                    this.CommunicationType = value.Tag as string;
                }

                this.OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Position of the tab for the current connection type, written by the CommunicationType
        /// setter.
        /// </summary>
        public int SelectedIndex
        {
            get => this._selectedIndex;
            set
            {
                if (this._selectedIndex == value)
                {
                    return;
                }

                this._selectedIndex = value;
                this.OnPropertyChanged("SelectedIndex");
            }
        }

        public string IpAddress
        {
            get => this._ipAddress;
            set
            {
                this._ipAddress = value;
                this.OnPropertyChanged("IpAddress");
            }
        }

        public int IpPort
        {
            get => this._ipPort;
            set
            {
                this._ipPort = value;
                this.OnPropertyChanged("IpPort");
            }
        }

        public int PrintCopies
        {
            get => this._printCopies;
            set
            {
                this._printCopies = value;
                this.OnPropertyChanged("PrintCopies");
            }
        }

        public bool HasSerialPort
        {
            get => this._hasSerialPort;
            set
            {
                this._hasSerialPort = value;
                this.OnPropertyChanged("HasSerialPort");
            }
        }

        public bool HasParallelPort
        {
            get => this._hasParallelPort;
            set
            {
                this._hasParallelPort = value;
                this.OnPropertyChanged("HasParallelPort");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Assigned in InitializeCommands and null until that runs.
        /// </summary>
        public ICommand CommandButtonOk { get; set; }
        #endregion

        #region CommandExecutions

        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            // The can-execute delegate always returns true, so the command never disables the OK
            // button.
            this.CommandButtonOk = new RelayCommand(this.OnCommandButtonOk, () => true);
        }
        #endregion

        #region Initialize

        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            // SetValues also assigns IpAddress and IpPort from the param, so whichever of the two
            // runs later decides the values shown.
            this.IpAddress = "127.0.0.1";
            this.IpPort = 1000;
            // The port checks both fill option lists and set the flags that the CommunicationType
            // setter uses to compute tab indices.
            this.HasSerialPort = this.CheckSerialPorts();
            this.HasParallelPort = this.CheckParallelPorts();
            // These option lists hold enum member names, the same form that SetValues writes into
            // the selected properties and GetValues parses back.
            this.PrintOrientation = new ObservableCollection<string>(Enum.GetNames(typeof(Neodynamic.SDK.Printing.PrintOrientation)));
            this.CommunicationTypes = new ObservableCollection<string>(Enum.GetNames(typeof(Neodynamic.SDK.Printing.CommunicationType)));
            this.PrinterLanguage = new ObservableCollection<string>(Enum.GetNames(typeof(Neodynamic.SDK.Printing.ProgrammingLanguage)));
            // Only queues of type Local are enumerated, and each queue's Name is added to the
            // printer list.
            var printServer = new LocalPrintServer();
            foreach (var printer in printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local }))
            {
                this._installedPrinters.Add(printer.Name);
            }
        }
        #endregion

        #region Miscellaneous

        /// <summary>
        /// Keeps port names whose upper-cased form begins with LPT, so "lpt1" and "LPT1" both
        /// count. Matches are appended to the existing ParallelPortNames, and the result is true
        /// when that list holds at least one entry.
        /// </summary>
        private bool CheckParallelPorts()
        {
            var parallelPorts = WinApi.Utilities.GetPortNames();
            foreach (var port in parallelPorts)
            {
                if (port.ToUpper().StartsWith("LPT"))
                {
                    this.ParallelPortNames.Add(port);
                }
            }

            return this.ParallelPortNames.Count > 0;
        }

        /// <summary>
        /// Fills every serial option list whether or not a port exists. The return value depends
        /// only on the names from SerialPort.GetPortNames, for example false when that array is
        /// empty.
        /// </summary>
        private bool CheckSerialPorts()
        {
            // Access available serial ports
            this.SerialPortNames = new ObservableCollection<string>(SerialPort.GetPortNames());

            // Access all possible baud rates
            this.SerialBaudRate = new ObservableCollection<string>(BaudRate);

            // Access all parity values
            this.SerialParity = new ObservableCollection<string>(Enum.GetNames(typeof(Parity)));

            // Access all databits values
            this.SerialDataBits = new ObservableCollection<string>(DataBits);

            // Access all stopbits values
            this.SerialStopBits = new ObservableCollection<string>(Enum.GetNames(typeof(StopBits)));

            // Access all possible flow control values
            this.SerialFlowControl = new ObservableCollection<string>(Enum.GetNames(typeof(Handshake)));
            return this.SerialPortNames.Count > 0;
        }
        #endregion

        #region ButtonClicks

        /// <summary>
        /// GetValues runs first, so a parse failure there throws before DialogResult is set and
        /// before the window is asked to close.
        /// </summary>
        private void OnCommandButtonOk()
        {
            this.GetValues();
            this.DialogResult = true;
            this.OnWindowClose();
        }
        #endregion

        #region ValueCalculations

        /// <summary>
        /// Converts the param to display form. Enums become names through ToString or Enum.GetName,
        /// and the baud rate and data bits become invariant-culture digit strings such as "9600"
        /// and "8", the same form as the BaudRate and DataBits entries. A value that is not a
        /// defined member makes Enum.GetName return null, leaving that selection empty.
        /// </summary>
        private void SetValues()
        {
            this.PrintCopies = this._param.Copies;
            this.SelectedPrintOrientation = this._param.PrintOrientation.ToString();
            this.SelectedPrinterLanguage = this._param.PrinterSettings.ProgrammingLanguage.ToString();
            this.SelectedPrinter = this._param.PrinterSettings.PrinterName;
            this.PrinterResolution = this._param.PrinterSettings.Dpi;
            // Setting CommunicationType here also moves SelectedIndex to the matching tab, using
            // whatever port flags are set at this point.
            this.CommunicationType = Enum.GetName(typeof(Neodynamic.SDK.Printing.CommunicationType), this._param.PrinterSettings.Communication.CommunicationType);
            this.SelectedParallelPortName = this._param.PrinterSettings.Communication.ParallelPortName;
            this.SelectedSerialPortName = this._param.PrinterSettings.Communication.SerialPortName;
            this.SelectedSerialBaudRate = this._param.PrinterSettings.Communication.SerialPortBaudRate.ToString(CultureInfo.InvariantCulture);
            this.SelectedSerialDataBits = this._param.PrinterSettings.Communication.SerialPortDataBits.ToString(CultureInfo.InvariantCulture);
            this.SelectedSerialFlowControl = Enum.GetName(typeof(Handshake), this._param.PrinterSettings.Communication.SerialPortFlowControl);
            this.SelectedSerialParity = Enum.GetName(typeof(Parity), this._param.PrinterSettings.Communication.SerialPortParity);
            this.SelectedSerialStopBits = Enum.GetName(typeof(StopBits), this._param.PrinterSettings.Communication.SerialPortStopBits);
            this.IpAddress = this._param.PrinterSettings.Communication.NetworkIPAddress.ToString();
            this.IpPort = this._param.PrinterSettings.Communication.NetworkPort;
        }

        /// <summary>
        /// Reverses SetValues, writing straight into the param. Enum.Parse throws when a selection
        /// is null or not a member name, and int.Parse throws on a null or non-numeric baud rate or
        /// data bits, so every selection must hold a valid value before OK. Writing stops at the
        /// first failure, and the fields assigned before it stay changed.
        /// </summary>
        private void GetValues()
        {
            this._param.Copies = this.PrintCopies;
            this._param.PrintOrientation = (Neodynamic.SDK.Printing.PrintOrientation)Enum.Parse(typeof(Neodynamic.SDK.Printing.PrintOrientation), this.SelectedPrintOrientation);
            this._param.PrinterSettings.ProgrammingLanguage = (ProgrammingLanguage)Enum.Parse(typeof(ProgrammingLanguage), this.SelectedPrinterLanguage);
            this._param.PrinterSettings.PrinterName = this.SelectedPrinter;
            this._param.PrinterSettings.Dpi = this.PrinterResolution;
            this._param.PrinterSettings.Communication.CommunicationType = (Neodynamic.SDK.Printing.CommunicationType)Enum.Parse(typeof(Neodynamic.SDK.Printing.CommunicationType), this.CommunicationType);
            this._param.PrinterSettings.Communication.ParallelPortName = this.SelectedParallelPortName;
            this._param.PrinterSettings.Communication.SerialPortName = this.SelectedSerialPortName;
            // int.Parse uses the current culture while SetValues formatted with the invariant
            // culture; for plain digit strings such as "115200" both give the same number.
            this._param.PrinterSettings.Communication.SerialPortBaudRate = int.Parse(this.SelectedSerialBaudRate);
            this._param.PrinterSettings.Communication.SerialPortDataBits = int.Parse(this.SelectedSerialDataBits);
            this._param.PrinterSettings.Communication.SerialPortFlowControl = (Handshake)Enum.Parse(typeof(Handshake), this.SelectedSerialFlowControl);
            this._param.PrinterSettings.Communication.SerialPortParity = (Parity)Enum.Parse(typeof(Parity), this.SelectedSerialParity);
            this._param.PrinterSettings.Communication.SerialPortStopBits = (StopBits)Enum.Parse(typeof(StopBits), this.SelectedSerialStopBits);
            // If the text is not a valid address, the stored address is kept.
            if (IPAddress.TryParse(this.IpAddress, out var ipAddress))
            {
                this._param.PrinterSettings.Communication.NetworkIPAddress = ipAddress;
            }
            this._param.PrinterSettings.Communication.NetworkPort = this.IpPort;
        }
        #endregion

        /// <summary>
        /// Baud rates offered in the serial list, from 75 to 230400, kept as strings so they
        /// compare directly with the SelectedSerialBaudRate text.
        /// </summary>
        private static readonly string[] BaudRate = { "75", "150", "300", "600", "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200", "230400" };

        /// <summary>
        /// Data-bit choices offered in the serial list; GetValues turns the chosen text back into a
        /// number with int.Parse.
        /// </summary>
        private static readonly string[] DataBits = { "7", "8" };
    }
}
