// Stand-in for the B&R PVI library (BR.AN.PviServices): the PLC's CPU under a service. Its line
// settings (TCP/IP address, port, timeout) are only kept; nothing goes over the network. It connects
// while PlcImage.Reachable is true, otherwise it reports NoConnectionError.
namespace BR.AN.PviServices
{
    public class Cpu : PviObject
    {
        public Cpu(Service service, string name)
            : base(service, name)
        {
            Connection = new Connection();
        }

        public Connection Connection { get; private set; }

        internal override int ConnectErrorCode()
        {
            return PlcImage.Reachable ? base.ConnectErrorCode() : NoConnectionError;
        }
    }

    /// <summary>
    /// The line a CPU is reached over.
    /// </summary>
    public class Connection
    {
        public Connection()
        {
            TcpIp = new TcpIp();
        }

        public DeviceType DeviceType { get; set; }

        public TcpIp TcpIp { get; private set; }
    }

    /// <summary>
    /// TCP/IP settings of a CPU line.
    /// </summary>
    public class TcpIp
    {
        public short DestinationPort { get; set; }

        public string DestinationIpAddress { get; set; }

        public int ResponseTimeout { get; set; }
    }
}
