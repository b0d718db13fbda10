using System;
using System.Runtime.InteropServices;
using WaveMidiLib.MMSystem;

namespace MidiBase
{
    /// <summary>
    /// Midi Input Port functions of winmm
    /// </summary>
    public class MidiIn
    {
        /// <summary>
        /// Message codes the driver sends to a midiInOpen callback.
        /// </summary>
        public enum CALLBACKMSG : uint
        {
            MIM_OPEN = 0x3C1,
            MIM_CLOSE = 0x3C2,
            /// <summary>
            /// A short message: dwParam1 holds status, data1 and data2 in its low three bytes.
            /// </summary>
            MIM_DATA = 0x3C3,
            MIM_LONGDATA = 0x3C4,
            MIM_ERROR = 0x3C5,
            MIM_LONGERROR = 0x3C6,
            MIM_MOREDATA = 0x3CC
        }

        /// <summary>
        /// MIDI IN DEVICE CAPABILITIES structure
        /// </summary>
        public struct MIDIINCAPS
        {
            /// <summary>
            /// Mfgr. ID
            /// </summary>
            public UInt16 wMid;
            /// <summary>
            /// Product ID
            /// </summary>
            public UInt16 wPid;
            /// <summary>
            /// Version
            /// </summary>
            public UInt32 vDriverVersion;
            /// <summary>
            /// Product name
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            /// <summary>
            /// Support flags: reserved, 0
            /// </summary>
            public UInt32 dwSupport;
            /// <summary>
            /// Calculate structure size
            /// </summary>
            static public UInt32 Size()
            {
                return (UInt32)Marshal.SizeOf(typeof(MIDIINCAPS));
            }
        }

        /// <summary>
        /// Retrieves the number of MIDI input devices present in the system.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern UInt32 midiInGetNumDevs();

        /// <summary>
        /// Retrieves the capabilities of a MIDI input device.
        /// </summary>
        /// <param name="deviceId">Identifier of the MIDI input device.</param>
        /// <param name="capabilities">The MIDIINCAPS structure to fill</param>
        /// <param name="uSize">The size, in bytes, of the MIDIINCAPS structure.</param>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiInGetDevCaps(uint deviceId, ref MIDIINCAPS capabilities, uint uSize);

        /// <summary>
        /// Opens a MIDI input device. With CALLBACK_FUNCTION (0x30000) in dwFlags, dwCallback is
        /// the function that receives the CALLBACKMSG messages.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiInOpen(ref IntPtr lphMidiIn, uint uDeviceID, IntPtr dwCallback, IntPtr dwInstance, uint dwFlags);

        /// <summary>
        /// Starts the input: from now on MIM_DATA reaches the callback.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiInStart(IntPtr hMidiIn);

        [DllImport("winmm.dll")]
        public static extern MMRESULT midiInStop(IntPtr hMidiIn);

        /// <summary>
        /// Closes the device; the callback receives MIM_CLOSE.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiInClose(IntPtr hMidiIn);
    }
}
