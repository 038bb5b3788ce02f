/*
 * Lists port names by calling EnumPorts twice: first without a buffer to learn the byte size
 * needed, then with a buffer of that size. The PortInfo1 records are then read from that buffer,
 * which is freed in finally even when the second call throws.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Soldetia.Shared.Common.WinApi
{
    /// <summary>
    /// Windows helpers.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The names of the ports the print spooler knows on this computer ("LPT1", "COM1", ...),
        /// without the trailing colon.
        /// </summary>
        public static string[] GetPortNames()
        {
            uint needed, returned;
            // This first call fails on purpose for lack of a buffer. Only needed is used, and 0
            // means there is nothing to list.
            NativeMethods.EnumPorts(null, 1, IntPtr.Zero, 0, out needed, out returned);
            if (needed == 0)
                return new string[0];

            var buffer = Marshal.AllocHGlobal((int)needed);
            try
            {
                if (!NativeMethods.EnumPorts(null, 1, buffer, needed, out needed, out returned))
                    throw new Win32Exception(Marshal.GetLastWin32Error());

                var names = new string[returned];
                var size = Marshal.SizeOf(typeof(NativeMethods.PortInfo1));
                for (int i = 0; i < returned; i++)
                {
                    // The records lie back to back at the start of the buffer; on 64-bit each is 8
                    // bytes, so the third starts at offset 16.
                    var info = (NativeMethods.PortInfo1)Marshal.PtrToStructure(buffer + i * size, typeof(NativeMethods.PortInfo1));
                    names[i] = info.Name.TrimEnd(':');
                }
                return names;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
