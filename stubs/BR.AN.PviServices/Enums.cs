// Stand-in for the B&R PVI library (BR.AN.PviServices): the enumerations the driver uses to
// configure variables and the CPU connection and to check the data type of a PLC value.
namespace BR.AN.PviServices
{
    /// <summary>
    /// How a variable is accessed. The stand-in only stores it; writes and reads work for every kind.
    /// </summary>
    public enum Access
    {
        Cyclic,
        ReadWrite,
        ReadOnly
    }

    /// <summary>
    /// Data type of a PLC value. Void is a value that the PLC does not hold (yet).
    /// </summary>
    public enum DataType
    {
        Void,
        BOOL,
        INT8,
        INT16,
        INT32,
        INT64,
        UINT8,
        UINT16,
        UINT32,
        UINT64,
        REAL,
        LREAL,
        STRING
    }

    /// <summary>
    /// The kind of line a CPU is reached over. The stand-in only stores it.
    /// </summary>
    public enum DeviceType
    {
        TcpIp
    }
}
