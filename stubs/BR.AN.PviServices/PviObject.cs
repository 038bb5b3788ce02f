// Stand-in for the B&R PVI library (BR.AN.PviServices): the part shared by Service, Cpu, Task and
// Variable. Connect and Disconnect answer later, on the stand-in's event thread (see PlcImage), with
// the Connected and Disconnected events; a child connects only while its parent is connected.
using System;

namespace BR.AN.PviServices
{
    /// <summary>
    /// One object of the PVI tree (service, CPU, task or variable) with its connection state.
    /// </summary>
    public abstract class PviObject : IDisposable
    {
        /// <summary>
        /// Error code reported when the PLC, or a parent object on the way to it, is not connected.
        /// </summary>
        public const int NoConnectionError = 0x12C8;

        private const string NoConnectionText = "No connection to the PLC.";

        private bool _removed;

        protected PviObject(PviObject parent, string name)
        {
            Parent = parent;
            Name = name;
            PlcImage.Register(this);
        }

        public string Name { get; private set; }

        internal PviObject Parent { get; private set; }

        public bool IsConnected { get; private set; }

        public event EventHandler<PviEventArgs> Connected;
        public event EventHandler<PviEventArgs> Disconnected;
        public event EventHandler<PviEventArgs> Error;

        /// <summary>
        /// Reports Connected later. Without a connection on the way to the PLC, Error and then
        /// Connected report NoConnectionError and the object stays disconnected.
        /// </summary>
        public void Connect()
        {
            PlcImage.Post(() =>
            {
                if (_removed)
                {
                    return;
                }
                var errorCode = ConnectErrorCode();
                var errorText = errorCode == 0 ? "" : NoConnectionText;
                IsConnected = errorCode == 0;
                if (errorCode != 0)
                {
                    Error?.Invoke(this, new PviEventArgs(Name, "Connect", errorCode, errorText));
                }
                Connected?.Invoke(this, new PviEventArgs(Name, "Connect", errorCode, errorText));
            });
        }

        /// <summary>
        /// Reports Disconnected later, whether or not the object was connected.
        /// </summary>
        public void Disconnect()
        {
            PlcImage.Post(() =>
            {
                if (_removed)
                {
                    return;
                }
                IsConnected = false;
                Disconnected?.Invoke(this, new PviEventArgs(Name, "Disconnect"));
            });
        }

        /// <summary>
        /// Takes the object out of the tree: it is disconnected and raises no more events.
        /// </summary>
        public void Remove()
        {
            _removed = true;
            IsConnected = false;
            PlcImage.Unregister(this);
        }

        public void Dispose()
        {
            Remove();
        }

        /// <summary>
        /// 0 when every object up to the root is connected, otherwise NoConnectionError.
        /// </summary>
        internal virtual int ConnectErrorCode()
        {
            if (Parent == null)
            {
                return 0;
            }
            return Parent.IsConnected ? Parent.ConnectErrorCode() : NoConnectionError;
        }

        internal void Post(Action action)
        {
            PlcImage.Post(() =>
            {
                if (!_removed)
                {
                    action();
                }
            });
        }
    }
}
