// Stand-in for the Neodynamic ThermalLabel SDK (no registry serves it): which printer a job goes
// to and how it is reached. The program stores these settings with XmlSerializer inside its
// settings file, so every stored member is a public read/write property; the IP address is
// stored through its text form. Nothing here opens a connection.
using System.ComponentModel;
using System.IO.Ports;
using System.Net;
using System.Xml.Serialization;

namespace Neodynamic.SDK.Printing
{
    public class PrinterSettings
    {
        public string PrinterName { get; set; } = "";

        public double Dpi { get; set; } = 203;

        public ProgrammingLanguage ProgrammingLanguage { get; set; }

        public PrinterCommunication Communication { get; set; } = new PrinterCommunication();
    }

    public class PrinterCommunication
    {
        public CommunicationType CommunicationType { get; set; }

        /// <summary>Printer address for network printing; this machine until set.</summary>
        [XmlIgnore]
        public IPAddress NetworkIPAddress { get; set; } = IPAddress.Loopback;

        /// <summary>Text form of NetworkIPAddress for the settings file; not for code.</summary>
        [XmlElement("NetworkIPAddress")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string NetworkIPAddressText
        {
            get { return NetworkIPAddress?.ToString(); }
            set { NetworkIPAddress = IPAddress.TryParse(value, out var address) ? address : null; }
        }

        public int NetworkPort { get; set; } = 9100;

        public string ParallelPortName { get; set; } = "LPT1";

        public string SerialPortName { get; set; } = "COM1";

        public int SerialPortBaudRate { get; set; } = 9600;

        public int SerialPortDataBits { get; set; } = 8;

        public Handshake SerialPortFlowControl { get; set; } = Handshake.None;

        public Parity SerialPortParity { get; set; } = Parity.None;

        public StopBits SerialPortStopBits { get; set; } = StopBits.One;

        public override string ToString()
        {
            switch (CommunicationType)
            {
                case CommunicationType.Network:
                    return $"Network {NetworkIPAddress}:{NetworkPort}";
                case CommunicationType.Serial:
                    return $"Serial {SerialPortName} {SerialPortBaudRate} {SerialPortDataBits} {SerialPortParity} {SerialPortStopBits} {SerialPortFlowControl}";
                case CommunicationType.Parallel:
                    return $"Parallel {ParallelPortName}";
                default:
                    return CommunicationType.ToString();
            }
        }
    }
}
