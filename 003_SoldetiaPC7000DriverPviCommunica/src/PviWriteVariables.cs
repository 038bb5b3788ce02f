/*
 * Writes a boxed value into a member of a PVI Variable. The assignment is chosen by the value's
 * CLR type and, for bool, byte, string, float and double, also by the member's PLC data type. A
 * bool becomes 0xFF/0x00 for a UINT8 member or true/false for a BOOL member. A byte goes only to
 * UINT8 or Void members, a string only to STRING, a float only to REAL, and a double to REAL or
 * LREAL. The integer types int, uint, short, ushort, long and ulong are assigned without checking
 * the data type. Unsupported combinations and unlisted types write nothing and log nothing. Each
 * assignment catches only FormatException, and the outer catch handles only
 * NullReferenceException.
 */
namespace Soldetia.PC7000.Driver.PviCommunication
{
    using System;
    using BR.AN.PviServices;
    using Soldetia.Shared.Common;
    using Soldetia.Shared.Common.Extensions;

    public class PviWriteVariables
    {
        /// <summary>
        /// These are the UINT8 encodings for booleans. They are declared as int, so the indexer
        /// receives an int 255 or 0 rather than a byte.
        /// </summary>
        private const int VarTrue = 0xFF;
        private const int VarFalse = 0x00;

        public static void WriteValueAs(Variable variable, string member, object value)
        {
            // GetType runs before the connection check and outside the try, so a null value throws
            // NullReferenceException to the caller even when the variable is disconnected.
            var objType = value.GetType();
            // When the variable is disconnected the write is skipped silently; the caller gets no
            // sign that nothing was sent.
            if (!variable.IsConnected)
            {
                return;
            }
            try
            {
                // The member's PLC data type is read once and decides the encoding. If the member
                // lookup yields null, .DataType throws NullReferenceException, which the outer
                // catch logs.
                var pviValType = variable.Value[member].DataType;
                // For a bool aimed at a member that is neither UINT8 nor BOOL, nothing is written
                // and nothing is logged.
                if (objType == typeof(bool))
                {
                    var b = (bool)value;
                    if (pviValType == DataType.UINT8)
                    {
                        if (b)
                        {
                            try
                            {
                                // For example, true into a UINT8 member stores 255 and false
                                // stores 0, which are the values PviReadVariables decodes back to
                                // true and false.
                                variable.Value[member] = VarTrue;
                            }
                            catch (FormatException hEx)
                            {
                                var logStr = "WriteValueAs[UInt8]: {0} {1}".FormatWith(member, hEx.Message);
                                Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                            }
                        }
                        else
                        {
                            try
                            {
                                variable.Value[member] = VarFalse;
                            }
                            catch (FormatException hEx)
                            {
                                var logStr = "WriteValueAs[UInt8]: {0} {1}".FormatWith(member, hEx.Message);
                                Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                            }
                        }
                    }
                    else if (pviValType == DataType.BOOL)
                    {
                        if (b)
                        {
                            try
                            {
                                // BOOL members receive the native boolean rather than the byte
                                // encoding.
                                variable.Value[member] = true;
                            }
                            catch (FormatException hEx)
                            {
                                var logStr = "WriteValueAs[BOOL]: {0} {1}".FormatWith(member, hEx.Message);
                                Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                            }
                        }
                        else
                        {
                            try
                            {
                                variable.Value[member] = false;
                            }
                            catch (FormatException hEx)
                            {
                                var logStr = "WriteValueAs[BOOL]: {0} {1}".FormatWith(member, hEx.Message);
                                Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                            }
                        }
                    }
                }
                else if (objType.ToString() == "System.Byte")
                {
                    // Members reporting Void also accept a byte.
                    if (pviValType == DataType.UINT8 || pviValType == DataType.Void)
                    {
                        try
                        {
                            variable.Value[member] = (byte)value;
                        }
                        catch (FormatException hEx)
                        {
                            var logStr = "WriteValueAs[Byte]: {0} {1}".FormatWith(member, hEx.Message);
                            Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                        }
                    }
                }
                else if (objType.ToString() == "System.String")
                {
                    if (pviValType == DataType.STRING)
                    {
                        try
                        {
                            variable.Value[member] = (string)value;
                        }
                        catch (FormatException hEx)
                        {
                            var logStr = "WriteValueAs[String]: {0} {1}".FormatWith(member, hEx.Message);
                            Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                        }
                    }
                }
                else if (objType.ToString() == "System.Single")
                {
                    // A float is written only to REAL members, so a float aimed at an LREAL member
                    // is dropped. A double is accepted by both REAL and LREAL.
                    if (pviValType == DataType.REAL)
                    {
                        try
                        {
                            variable.Value[member] = (float)value;
                        }
                        catch (FormatException hEx)
                        {
                            var logStr = "WriteValueAs[Single]: {0} {1}".FormatWith(member, hEx.Message);
                            Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                        }
                    }
                }
                else if (objType.ToString() == "System.Double")
                {
                    if (pviValType == DataType.REAL || pviValType == DataType.LREAL)
                    {
                        try
                        {
                            variable.Value[member] = (double)value;
                        }
                        catch (FormatException hEx)
                        {
                            var logStr = "WriteValueAs[Double]: {0} {1}".FormatWith(member, hEx.Message);
                            Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                        }
                    }
                }
                else if (objType.ToString() == "System.Int32")
                {
                    // The integer branches do not check the member's DataType, so any member type
                    // receives the value. Only FormatException is caught here; other exceptions
                    // from the assignment propagate to the caller.
                    try
                    {
                        variable.Value[member] = (int)value;
                    }
                    catch (FormatException hEx)
                    {
                        var logStr = "WriteValueAs[int]: {0} {1}".FormatWith(member, hEx.Message);
                        Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                    }
                }
                else if (objType.ToString() == "System.UInt32")
                {
                    try
                    {
                        variable.Value[member] = (uint)value;
                    }
                    catch (FormatException hEx)
                    {
                        var logStr = "WriteValueAs[uint]: {0} {1}".FormatWith(member, hEx.Message);
                        Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                    }
                }
                else if (objType.ToString() == "System.Int16")
                {
                    try
                    {
                        variable.Value[member] = (short)value;
                    }
                    catch (FormatException hEx)
                    {
                        var logStr = "WriteValueAs[Int16]: {0} {1}".FormatWith(member, hEx.Message);
                        Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                    }
                }
                else if (objType.ToString() == "System.UInt16")
                {
                    try
                    {
                        variable.Value[member] = (ushort)value;
                    }
                    catch (FormatException hEx)
                    {
                        var logStr = "WriteValueAs[UInt16]: {0} {1}".FormatWith(member, hEx.Message);
                        Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                    }
                }
                else if (objType.ToString() == "System.Int64")
                {
                    try
                    {
                        variable.Value[member] = (long)value;
                    }
                    catch (FormatException hEx)
                    {
                        var logStr = "WriteValueAs[Int64]: {0} {1}".FormatWith(member, hEx.Message);
                        Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                    }
                }
                else if (objType.ToString() == "System.UInt64")
                {
                    // Any type not listed in the branches, such as decimal, sbyte or char, matches
                    // nothing and is ignored without a log entry.
                    try
                    {
                        variable.Value[member] = (ulong)value;
                    }
                    catch (FormatException hEx)
                    {
                        var logStr = "WriteValueAs[UInt64]: {0} {1}".FormatWith(member, hEx.Message);
                        Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
                    }
                }
            }
            catch (NullReferenceException hEx)
            {
                // The tag shows "?" because the failure can happen before a type branch is chosen,
                // for example during the DataType lookup.
                var logStr = "WriteValueAs[?]: {0} {1}".FormatWith(member, hEx.Message);
                Loggers.GetLoggerFor(typeof(PviWriteVariables)).Info.Write(logStr);
            }
        }
    }
}
