// Stand-in for the B&R PVI library (BR.AN.PviServices): a PLC variable (a scalar, an array or a
// structure) addressed by Address in the in-memory PLC (PlcImage). Values set on it are kept on the
// variable until they are written: at once with WriteValueAutomatic, else by WriteValue(); a write
// needs the variable connected and raises ValueWritten on the writing thread. While it is connected
// and active, a change of its PLC memory raises ValueChanged with the changed members.
using System;
using System.Collections.Generic;

namespace BR.AN.PviServices
{
    public class Variable : PviObject
    {
        private readonly List<KeyValuePair<string, Value>> _pending = new List<KeyValuePair<string, Value>>();

        public Variable(Task task, string name)
            : base(task, name)
        {
            Address = name;
            Active = true;
        }

        public string Address { get; set; }

        public Access Access { get; set; }

        /// <summary>
        /// Only an active variable reports ValueChanged.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Kept only: the stand-in reports each change, one event delay after it happened.
        /// </summary>
        public int RefreshTime { get; set; }

        public bool Polling { get; set; }

        public bool WriteValueAutomatic { get; set; }

        /// <summary>
        /// The variable's value; its indexer reads and sets members such as "a.b" or "x[3]".
        /// </summary>
        public Value Value
        {
            get { return new Value(this); }
            set { WriteMember("", value); }
        }

        public event EventHandler<PviEventArgs> ValueWritten;
        public event EventHandler<VariableEventArgs> ValueChanged;

        /// <summary>
        /// Writes every value set since the last write to the PLC and raises ValueWritten. While
        /// disconnected nothing is written and the values stay set.
        /// </summary>
        public void WriteValue()
        {
            List<KeyValuePair<string, Value>> values;
            lock (PlcImage.Sync)
            {
                if (!IsConnected)
                {
                    return;
                }
                values = new List<KeyValuePair<string, Value>>(_pending);
                _pending.Clear();
            }
            PlcImage.Store(values);
            ValueWritten?.Invoke(this, new PviEventArgs(Name, "ValueWritten"));
        }

        /// <summary>
        /// The value set but not yet written, else the PLC's value.
        /// </summary>
        internal Value ReadMember(string member)
        {
            var path = PlcImage.Combine(Address, member);
            lock (PlcImage.Sync)
            {
                foreach (var value in _pending)
                {
                    if (value.Key == path)
                    {
                        return value.Value;
                    }
                }
                return PlcImage.Get(path);
            }
        }

        /// <summary>
        /// Converts the value to the type the PLC holds there (FormatException, InvalidCastException
        /// or OverflowException when it does not fit) and keeps it until it is written.
        /// </summary>
        internal void WriteMember(string member, Value value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            var path = PlcImage.Combine(Address, member);
            lock (PlcImage.Sync)
            {
                var stored = PlcImage.Coerce(path, value.Snapshot());
                _pending.RemoveAll(p => p.Key == path);
                _pending.Add(new KeyValuePair<string, Value>(path, stored));
            }
            if (WriteValueAutomatic)
            {
                WriteValue();
            }
        }

        internal void RaiseValueChanged(string[] changedMembers)
        {
            Post(() =>
            {
                if (IsConnected && Active)
                {
                    ValueChanged?.Invoke(this, new VariableEventArgs(Name, changedMembers));
                }
            });
        }
    }
}
