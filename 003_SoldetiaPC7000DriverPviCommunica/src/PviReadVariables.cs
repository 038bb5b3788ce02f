/*
 * Reads one member of a PVI Variable either as a typed value or as a raw byte copy. ReadValueAs<T>
 * first checks three things: the variable is connected, the member lookup is not null, and its
 * ArrayData is not null. It then sends bool targets to ValueToBool, which knows the data type, and
 * all other targets to ValueTo, which uses Convert.ChangeType. Conversion failures are logged at
 * Info level and never thrown. ReadValueAsArray follows the same guard order but returns null
 * instead of a default value.
 */
namespace Soldetia.PC7000.Driver.PviCommunication
{
    #region

    using System;
    using System.Globalization;
    using BR.AN.PviServices;
    using Soldetia.Shared.Common;

    #endregion

    /// <summary>
    /// Read port value.
    /// </summary>
    public class PviReadVariables
    {
        #region Constants

        /// <summary>
        /// The var true.
        /// </summary>
        private const byte VarTrue = 0xFF;
        #endregion Constants

        #region Public Methods and Operators

        /// <summary>
        /// The read value as.
        /// </summary>
        /// <param name="member">
        /// The member.
        /// </param>
        /// <param name="variable">
        /// The variable.
        /// </param>
        /// <returns>
        /// The T.
        /// </returns>
        public static T ReadValueAs<T>(string member, Variable variable)
        {
            // default(T) is the result on every failure path (0, false or null), so a caller
            // cannot tell a failed read from a real zero or false value.
            var data = default(T);
            if (!variable.IsConnected)
            {
                return data;
            }

            var value = variable.Value[member];

            if (value == null)
            {
                return data;
            }

            if (value.ArrayData == null)
            {
                return data;
            }

            try
            {
                // Both helpers catch their own conversion exceptions, so a failed conversion still
                // returns default(T) here rather than reaching the catch below.
                data = typeof(T) == typeof(bool) ? ValueToBool<T>(member, value) : ValueTo<T>(member, value);
            }
            catch (NullReferenceException nExp)
            {
                Loggers.GetLoggerFor(typeof(PviReadVariables)).Info.Write("ReadValueAs<null>: " + member + " : " + nExp.Message);
            }
            return data;
        }

        /// <summary>
        /// The value to.
        /// </summary>
        /// <param name="member">
        /// The member.
        /// </param>
        /// <param name="val">
        /// The val.
        /// </param>
        /// <returns>
        /// The T.
        /// </returns>
        private static T ValueTo<T>(string member, Value val)
        {
            // Convert.ChangeType goes through IConvertible. If the Value cannot become T, the
            // exception is logged and default(T) is returned.
            var data = default(T);
            var type = typeof(T);
            try
            {
                data = (T)Convert.ChangeType(val, type);
            }
            catch (Exception hEx)
            {
                var logstr = string.Format("ReadValueAs<{0}> :  {1}={2} : {3}", type.Name, member, val, hEx.Message);
                Loggers.GetLoggerFor(typeof(PviReadVariables)).Info.Write(logstr);
            }
            return data;
        }

        private static T ValueToBool<T>(string member, Value val)
        {
            var data = default(T);
            // Any member type other than BOOL or UINT8 falls out of the switch and returns false
            // without a log entry.
            switch (val.DataType)
            {
                case DataType.BOOL:
                    try
                    {
                        data = (T)Convert.ChangeType(val, typeof(bool));
                    }
                    catch (Exception hEx)
                    {
                        Loggers.GetLoggerFor(typeof(PviReadVariables)).Info.Write("ReadValueAs<bool>: " + member + " : " + hEx.Message);
                    }
                    break;
                case DataType.UINT8:
                    try
                    {
                        // Only exactly 0xFF counts as true, so a UINT8 holding 0x01 reads as
                        // false. PviWriteVariables writes 0xFF for true, so a written true reads
                        // back as true.
                        data = (T)Convert.ChangeType(val.ToByte(CultureInfo.InvariantCulture) == VarTrue, typeof(bool));
                    }
                    catch (Exception hEx)
                    {
                        Loggers.GetLoggerFor(typeof(PviReadVariables)).Info.Write("ReadValueAs<UInt8>: " + member + " : " + hEx.Message);
                    }
                    break;
            }
            return data;
        }

        /// <summary>
        /// The read value as array.
        /// </summary>
        /// <param name="member">
        /// The member.
        /// </param>
        /// <param name="variable">
        /// The variable.
        /// </param>
        /// <returns>
        /// The System.Byte[].
        /// </returns>
        public static byte[] ReadValueAsArray(string member, Variable variable)
        {
            byte[] data = null;
            if (!variable.IsConnected)
            {
                // PviByteArrayProperty treats this null as "unchanged", while PviArrayProperty
                // passes it straight to its converter.
                return null;
            }

            var value = variable.Value[member];

            if (value == null)
            {
                return null;
            }

            if (value.ArrayData == null)
            {
                return null;
            }

            try
            {
                // Copies exactly ArrayLength bytes. If Array.Copy throws, for example when
                // ArrayLength exceeds the length of ArrayData, the catch logs it and the method
                // returns this already allocated zero-filled array, not null.
                data = new byte[value.ArrayLength];
                Array.Copy(value.ArrayData, 0, data, 0, value.ArrayLength);
                return data;
            }
            catch (Exception hEx)
            {
                Loggers.GetLoggerFor(typeof(PviReadVariables)).Info.Write("ReadValueAsArray: " + member + " : " + hEx.Message);
            }
            return data;
        }

        #endregion Public Methods and Operators
    }
}
