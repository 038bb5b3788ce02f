// Stand-in for the B&R PVI library (BR.AN.PviServices): the in-memory PLC behind the stand-in
// objects, and the thread their events come from. The PLC memory maps full paths ("SPSzumPC.Herzschlag",
// "PCzurSPS.Befehl[3].was") to values; a path declared by PlcProgram keeps its type, any other takes
// the type of the first value stored. Events (connect, disconnect, error, value changed) are queued
// and raised in order on one background thread, each EventDelay after it was caused.
// A test or a simulation plays the PLC through the public members: Read what the driver wrote (Written
// reports each write), Write what the PLC reports (connected variables get ValueChanged), Reachable
// for failures.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace BR.AN.PviServices
{
    public static class PlcImage
    {
        internal static readonly object Sync = new object();

        private static readonly Dictionary<string, Value> Cells = new Dictionary<string, Value>(StringComparer.Ordinal);
        private static readonly List<PviObject> Objects = new List<PviObject>();
        private static readonly BlockingCollection<KeyValuePair<DateTime, Action>> Events = new BlockingCollection<KeyValuePair<DateTime, Action>>();
        private static readonly Regex ElementPath = new Regex(@"^(.+)\[(\d+)\]$");

        static PlcImage()
        {
            EventDelay = TimeSpan.FromMilliseconds(100);
            Reset();
            new Thread(RaiseEvents) { IsBackground = true, Name = "PVI stand-in events" }.Start();
        }

        /// <summary>
        /// How long after its cause an event is raised; 100 ms unless set.
        /// </summary>
        public static TimeSpan EventDelay { get; set; }

        /// <summary>
        /// Raised on the writing thread after each write to the PLC memory, with the paths written:
        /// lets a test see every command the driver sends, not only the last one in each slot.
        /// </summary>
        public static event Action<IList<string>> Written;

        /// <summary>
        /// While false, a CPU (and so everything under it) fails to connect with NoConnectionError.
        /// </summary>
        public static bool Reachable { get; set; }

        /// <summary>
        /// Empties the PLC memory down to the declared PLC program and makes the PLC reachable.
        /// </summary>
        public static void Reset()
        {
            lock (Sync)
            {
                Cells.Clear();
                PlcProgram.Declare();
            }
            Reachable = true;
        }

        /// <summary>
        /// The value the PLC holds at the path (an array is copied), null if it holds none.
        /// </summary>
        public static object Read(string path)
        {
            lock (Sync)
            {
                return Get(path).Data;
            }
        }

        /// <summary>
        /// Sets a value the way the PLC program would; connected variables that hold the path report
        /// ValueChanged if the value differs.
        /// </summary>
        public static void Write(string path, object value)
        {
            Value stored;
            lock (Sync)
            {
                stored = Coerce(path, FromObject(value));
            }
            Store(new[] { new KeyValuePair<string, Value>(path, stored) });
        }

        internal static string Combine(string address, string member)
        {
            if (string.IsNullOrEmpty(member))
            {
                return address;
            }
            return member[0] == '[' ? address + member : address + "." + member;
        }

        /// <summary>
        /// Declares the path with its type and initial value. The caller holds Sync.
        /// </summary>
        internal static void Declare(string path, object initialValue)
        {
            Cells[path] = FromObject(initialValue);
        }

        /// <summary>
        /// A copy of the value at the path, an element of an array ("x[3]") included; Void if there is
        /// none. The caller holds Sync.
        /// </summary>
        internal static Value Get(string path)
        {
            Value cell;
            if (Cells.TryGetValue(path, out cell))
            {
                return Copy(cell);
            }
            Array array;
            int index;
            if (TryGetElement(path, out array, out index))
            {
                return new Value(Value.DataTypeOf(array.GetType().GetElementType()), array.GetValue(index));
            }
            return new Value(DataType.Void, null);
        }

        /// <summary>
        /// The value converted to the type the PLC holds at the path. The caller holds Sync.
        /// </summary>
        internal static Value Coerce(string path, Value value)
        {
            var current = Get(path);
            if (current.DataType == DataType.Void)
            {
                return Copy(value);
            }
            if (current.Data is Array || value.Data is Array)
            {
                if (!(current.Data is Array && value.Data is Array))
                {
                    throw new InvalidCastException(path + " cannot hold " + value.DataType + " data.");
                }
                return Copy(value);
            }
            return new Value(current.DataType, Convert.ChangeType(value.Data, current.Data.GetType(), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Stores the values and reports the ones that changed to the variables holding them.
        /// </summary>
        internal static void Store(IEnumerable<KeyValuePair<string, Value>> values)
        {
            var changed = new List<string>();
            var written = new List<string>();
            lock (Sync)
            {
                foreach (var value in values)
                {
                    var before = Get(value.Key).Data;
                    Array array;
                    int index;
                    if (!Cells.ContainsKey(value.Key) && TryGetElement(value.Key, out array, out index))
                    {
                        array.SetValue(Convert.ChangeType(value.Value.Data, array.GetType().GetElementType(), CultureInfo.InvariantCulture), index);
                    }
                    else
                    {
                        Cells[value.Key] = Copy(value.Value);
                    }
                    written.Add(value.Key);
                    if (!StructuralComparisons.StructuralEqualityComparer.Equals(before, value.Value.Data))
                    {
                        changed.Add(value.Key);
                    }
                }
            }
            Written?.Invoke(written);
            if (changed.Count == 0)
            {
                return;
            }
            foreach (var variable in LiveObjects().OfType<Variable>().Where(v => v.IsConnected && v.Active))
            {
                var members = changed.Select(path => RelativeMember(variable.Address, path)).Where(m => m != null).ToList();
                if (members.Count > 0)
                {
                    variable.RaiseValueChanged(members.Where(m => m.Length > 0).ToArray());
                }
            }
        }

        /// <summary>
        /// The members stored under the address, as {name=value; ...}.
        /// </summary>
        internal static string Describe(string address, IFormatProvider provider)
        {
            lock (Sync)
            {
                var members = Cells.Keys
                    .Select(path => new { path, member = RelativeMember(address, path) })
                    .Where(m => !string.IsNullOrEmpty(m.member))
                    .OrderBy(m => m.member, StringComparer.Ordinal)
                    .Select(m => m.member + "=" + Value.Format(Cells[m.path].Data, provider));
                return "{" + string.Join("; ", members) + "}";
            }
        }

        internal static void Register(PviObject pviObject)
        {
            lock (Objects)
            {
                Objects.Add(pviObject);
            }
        }

        internal static void Unregister(PviObject pviObject)
        {
            lock (Objects)
            {
                Objects.Remove(pviObject);
            }
        }

        /// <summary>
        /// Queues the action to run on the event thread, EventDelay from now.
        /// </summary>
        internal static void Post(Action action)
        {
            Events.Add(new KeyValuePair<DateTime, Action>(DateTime.UtcNow + EventDelay, action));
        }

        private static List<PviObject> LiveObjects()
        {
            lock (Objects)
            {
                return new List<PviObject>(Objects);
            }
        }

        private static void RaiseEvents()
        {
            foreach (var item in Events.GetConsumingEnumerable())
            {
                var wait = item.Key - DateTime.UtcNow;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
                try
                {
                    item.Value();
                }
                catch (Exception e)
                {
                    Trace.TraceError("PVI stand-in: an event handler failed: {0}", e);
                }
            }
        }

        /// <summary>
        /// The member path relative to the address, "" for the address itself, null if the path is
        /// not under it.
        /// </summary>
        private static string RelativeMember(string address, string path)
        {
            if (path == address)
            {
                return "";
            }
            if (path.StartsWith(address + ".", StringComparison.Ordinal))
            {
                return path.Substring(address.Length + 1);
            }
            if (path.StartsWith(address + "[", StringComparison.Ordinal))
            {
                return path.Substring(address.Length);
            }
            return null;
        }

        private static bool TryGetElement(string path, out Array array, out int index)
        {
            array = null;
            index = 0;
            var match = ElementPath.Match(path);
            Value cell;
            if (!match.Success || !Cells.TryGetValue(match.Groups[1].Value, out cell))
            {
                return false;
            }
            array = cell.Data as Array;
            index = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            return array != null && index < array.Length;
        }

        private static Value FromObject(object value)
        {
            if (value is Value pviValue)
            {
                return Copy(pviValue.Snapshot());
            }
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            var array = value as Array;
            return new Value(Value.DataTypeOf(array != null ? array.GetType().GetElementType() : value.GetType()), array != null ? array.Clone() : value);
        }

        private static Value Copy(Value value)
        {
            var array = value.Data as Array;
            return new Value(value.DataType, array != null ? array.Clone() : value.Data);
        }
    }
}
