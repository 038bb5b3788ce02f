// Stand-in for the B&R PVI library (BR.AN.PviServices): a PLC value. Variable.Value gives a live
// view of a variable (its indexer reads and sets members); the indexer gives copies of single
// values. CLR numbers, bools and strings convert to it implicitly, and it converts back through
// IConvertible. ArrayData holds an array's elements, or the raw bytes of a scalar.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BR.AN.PviServices
{
    public class Value : IConvertible
    {
        private readonly Variable _owner;
        private readonly DataType _dataType;
        private readonly object _data;

        internal Value(DataType dataType, object data)
        {
            _dataType = dataType;
            _data = data;
        }

        internal Value(Variable owner)
        {
            _owner = owner;
        }

        public DataType DataType
        {
            get { return Snapshot()._dataType; }
        }

        public Array ArrayData
        {
            get
            {
                var data = Data;
                return data as Array ?? ToBytes(data);
            }
        }

        public int ArrayLength
        {
            get { return ArrayData.Length; }
        }

        /// <summary>
        /// A member of the variable this value views; a copied value has no members.
        /// </summary>
        public Value this[string member]
        {
            get { return _owner != null ? _owner.ReadMember(member) : new Value(DataType.Void, null); }
            set
            {
                if (_owner == null)
                {
                    throw new InvalidOperationException("Members can only be set on a variable's value.");
                }
                _owner.WriteMember(member, value);
            }
        }

        internal object Data
        {
            get { return Snapshot()._data; }
        }

        /// <summary>
        /// The value as it is now, no longer tied to a variable.
        /// </summary>
        internal Value Snapshot()
        {
            return _owner == null ? this : _owner.ReadMember("");
        }

        internal static DataType DataTypeOf(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return DataType.BOOL;
                case TypeCode.SByte: return DataType.INT8;
                case TypeCode.Int16: return DataType.INT16;
                case TypeCode.Int32: return DataType.INT32;
                case TypeCode.Int64: return DataType.INT64;
                case TypeCode.Byte: return DataType.UINT8;
                case TypeCode.UInt16: return DataType.UINT16;
                case TypeCode.UInt32: return DataType.UINT32;
                case TypeCode.UInt64: return DataType.UINT64;
                case TypeCode.Single: return DataType.REAL;
                case TypeCode.Double: return DataType.LREAL;
                case TypeCode.String: return DataType.STRING;
                default: throw new ArgumentException("No PLC data type for " + type + ".");
            }
        }

        private static byte[] ToBytes(object data)
        {
            switch (data)
            {
                case null: return new byte[0];
                case bool b: return new[] { b ? (byte)1 : (byte)0 };
                case byte b: return new[] { b };
                case sbyte s: return new[] { (byte)s };
                case short s: return BitConverter.GetBytes(s);
                case ushort u: return BitConverter.GetBytes(u);
                case int i: return BitConverter.GetBytes(i);
                case uint u: return BitConverter.GetBytes(u);
                case long l: return BitConverter.GetBytes(l);
                case ulong u: return BitConverter.GetBytes(u);
                case float f: return BitConverter.GetBytes(f);
                case double d: return BitConverter.GetBytes(d);
                default: return Encoding.ASCII.GetBytes(data.ToString());
            }
        }

        internal static string Format(object data, IFormatProvider provider)
        {
            if (data is Array array)
            {
                return "{" + string.Join(", ", array.Cast<object>().Select(e => Format(e, provider))) + "}";
            }
            var formattable = data as IFormattable;
            return formattable != null ? formattable.ToString(null, provider) : Convert.ToString(data, provider);
        }

        #region Conversions from CLR values

        public static implicit operator Value(bool value) { return new Value(DataType.BOOL, value); }
        public static implicit operator Value(byte value) { return new Value(DataType.UINT8, value); }
        public static implicit operator Value(short value) { return new Value(DataType.INT16, value); }
        public static implicit operator Value(ushort value) { return new Value(DataType.UINT16, value); }
        public static implicit operator Value(int value) { return new Value(DataType.INT32, value); }
        public static implicit operator Value(uint value) { return new Value(DataType.UINT32, value); }
        public static implicit operator Value(long value) { return new Value(DataType.INT64, value); }
        public static implicit operator Value(ulong value) { return new Value(DataType.UINT64, value); }
        public static implicit operator Value(float value) { return new Value(DataType.REAL, value); }
        public static implicit operator Value(double value) { return new Value(DataType.LREAL, value); }
        public static implicit operator Value(string value) { return new Value(DataType.STRING, value); }

        #endregion

        #region IConvertible

        public TypeCode GetTypeCode()
        {
            var data = Data as IConvertible;
            return data != null ? data.GetTypeCode() : TypeCode.Object;
        }

        public bool ToBoolean(IFormatProvider provider) { return Convert.ToBoolean(Data, provider); }
        public byte ToByte(IFormatProvider provider) { return Convert.ToByte(Data, provider); }
        public char ToChar(IFormatProvider provider) { return Convert.ToChar(Data, provider); }
        public DateTime ToDateTime(IFormatProvider provider) { return Convert.ToDateTime(Data, provider); }
        public decimal ToDecimal(IFormatProvider provider) { return Convert.ToDecimal(Data, provider); }
        public double ToDouble(IFormatProvider provider) { return Convert.ToDouble(Data, provider); }
        public short ToInt16(IFormatProvider provider) { return Convert.ToInt16(Data, provider); }
        public int ToInt32(IFormatProvider provider) { return Convert.ToInt32(Data, provider); }
        public long ToInt64(IFormatProvider provider) { return Convert.ToInt64(Data, provider); }
        public sbyte ToSByte(IFormatProvider provider) { return Convert.ToSByte(Data, provider); }
        public float ToSingle(IFormatProvider provider) { return Convert.ToSingle(Data, provider); }
        public ushort ToUInt16(IFormatProvider provider) { return Convert.ToUInt16(Data, provider); }
        public uint ToUInt32(IFormatProvider provider) { return Convert.ToUInt32(Data, provider); }
        public ulong ToUInt64(IFormatProvider provider) { return Convert.ToUInt64(Data, provider); }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            var data = Data;
            if (data == null)
            {
                return conversionType.IsValueType ? Activator.CreateInstance(conversionType) : null;
            }
            return Convert.ChangeType(data, conversionType, provider);
        }

        /// <summary>
        /// A structure, which holds no value of its own, lists its members as {name=value; ...}.
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            var value = Snapshot();
            if (value._dataType == DataType.Void && _owner != null)
            {
                return PlcImage.Describe(_owner.Address, provider);
            }
            return Format(value._data, provider);
        }

        #endregion

        public override string ToString()
        {
            return ToString(CultureInfo.CurrentCulture);
        }
    }
}
