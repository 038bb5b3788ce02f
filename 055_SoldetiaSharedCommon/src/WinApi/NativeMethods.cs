/*
 * Declares the user32 and winspool entry points and the structures they marshal. Input mirrors the
 * Win32 INPUT record: Type says which union member is filled. InputUnion overlays the mouse and
 * keyboard records at offset 0, so its size, and the size passed to SendInput, matches the native
 * one.
 */
using System;
using System.Runtime.InteropServices;

namespace Soldetia.Shared.Common.WinApi
{
    /// <summary>
    /// user32 and winspool calls used by <see cref="InputSimulator"/> and <see cref="Utilities"/>.
    /// </summary>
    internal static class NativeMethods
    {
        public const uint InputKeyboard = 1;
        public const uint KeyEventExtendedKey = 0x0001;
        public const uint KeyEventKeyUp = 0x0002;
        /// <summary>
        /// With this flag, ScanCode carries a UTF-16 code unit and VirtualKey must be 0.
        /// </summary>
        public const uint KeyEventUnicode = 0x0004;

        /// <summary>
        /// Returns the number of events inserted. sizeOfInputStructure must equal
        /// Marshal.SizeOf(typeof(Input)), or the call fails.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint SendInput(uint numberOfInputs, Input[] inputs, int sizeOfInputStructure);

        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(int virtualKey);

        /// <summary>
        /// The high bit (a negative short) means the key is down. GetKeyState reads the state as
        /// the thread's message queue saw it, and its low bit is the toggle state, as for Caps
        /// Lock.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern short GetKeyState(int virtualKey);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "EnumPortsW")]
        public static extern bool EnumPorts(string name, uint level, IntPtr ports, uint bufferSize, out uint bytesNeeded, out uint returned);

        [StructLayout(LayoutKind.Sequential)]
        public struct Input
        {
            public uint Type;
            public InputUnion Data;
        }

        /// <summary>
        /// The mouse member is there only to give the union its native size.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct InputUnion
        {
            [FieldOffset(0)]
            public MouseInput Mouse;

            [FieldOffset(0)]
            public KeyboardInput Keyboard;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MouseInput
        {
            public int X;
            public int Y;
            public uint MouseData;
            public uint Flags;
            public uint Time;
            public IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct KeyboardInput
        {
            public ushort VirtualKey;
            public ushort ScanCode;
            public uint Flags;
            public uint Time;
            public IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PortInfo1
        {
            /// <summary>
            /// With Unicode marshaling, the string pointer in PORT_INFO_1 is read into a string
            /// when the record is copied out.
            /// </summary>
            public string Name;
        }
    }
}
