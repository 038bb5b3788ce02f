/*
 * Wraps the kernel32 mailslot calls. A server creates a slot and polls it, and a client opens the
 * same name for writing. Creating and opening go through Check, which turns an invalid handle into
 * a Win32Exception; GetInfo and Read also throw on failure. A reader calls GetInfo first and reads
 * only when a message is waiting, passing the reported size to Read.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// Win32 mailslot calls used by <see cref="MailSlotBase"/> and <see cref="MailSlotFileStream"/>.
    /// </summary>
    internal static class MailSlotNativeMethods
    {
        /// <summary>
        /// GetMailslotInfo reports this as the next message size when the slot is empty.
        /// </summary>
        public const int MailslotNoMessage = -1;
        private const uint GenericWrite = 0x40000000;
        private const uint FileShareRead = 0x00000001;
        private const uint OpenExisting = 3;
        private const uint FileAttributeNormal = 0x80;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateMailslot(string name, uint maxMessageSize, uint readTimeout, IntPtr securityAttributes);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
            uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetMailslotInfo(SafeFileHandle mailslot, IntPtr maxMessageSize, out int nextSize, out int messageCount,
            IntPtr readTimeout);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ReadFile(SafeFileHandle file, byte[] buffer, int numberOfBytesToRead, out int numberOfBytesRead,
            IntPtr overlapped);

        /// <summary>
        /// Creates the mailslot (server side); reads do not wait for a message.
        /// </summary>
        public static SafeFileHandle Create(string fileName)
        {
            // A maximum message size of 0 allows any size, and a read timeout of 0 makes ReadFile
            // return at once when no message is waiting.
            return Check(CreateMailslot(fileName, 0, 0, IntPtr.Zero));
        }

        /// <summary>
        /// Opens an existing mailslot for writing (client side).
        /// </summary>
        public static SafeFileHandle OpenForWrite(string fileName)
        {
            // With OPEN_EXISTING the call fails, rather than creating a file, when no server has
            // created the slot under this name.
            return Check(CreateFile(fileName, GenericWrite, FileShareRead, IntPtr.Zero, OpenExisting, FileAttributeNormal, IntPtr.Zero));
        }

        /// <summary>
        /// Number of messages waiting and the size of the next one (<see cref="MailslotNoMessage"/> if none).
        /// </summary>
        public static int GetInfo(SafeFileHandle handle, out int nextSize)
        {
            int count;
            if (!GetMailslotInfo(handle, IntPtr.Zero, out nextSize, out count, IntPtr.Zero))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            return count;
        }

        public static byte[] Read(SafeFileHandle handle, int size)
        {
            var buffer = new byte[size];
            int read;
            if (!ReadFile(handle, buffer, size, out read, IntPtr.Zero))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            // A message shorter than the buffer is trimmed, so the array length always equals the
            // bytes read: size 100 with 40 bytes read gives a 40-byte array.
            if (read != size)
            {
                Array.Resize(ref buffer, read);
            }
            return buffer;
        }

        private static SafeFileHandle Check(SafeFileHandle handle)
        {
            if (handle.IsInvalid)
            {
                // The error code is read before Dispose, because a later native call could
                // overwrite the last-error value.
                var error = Marshal.GetLastWin32Error();
                handle.Dispose();
                throw new Win32Exception(error);
            }
            return handle;
        }
    }
}
