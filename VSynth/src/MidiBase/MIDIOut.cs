using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Permissions;
using WaveMidiLib.MMSystem;

namespace MidiBase
{
    /// <summary>
    /// Midi Output Port wrapped in a managed code class
    /// </summary>
    public class MidiOut
    {
        /// <summary>
        /// Message codes the driver sends to a midiOutOpen callback on open, close and completion
        /// of a long message.
        /// </summary>
        public enum CALLBACKMSG : uint
        {
            /// <summary>
            /// MIDI 接続オープン
            /// </summary>
            MOM_OPEN =  0x03C7,
            /// <summary>
            /// MIDI 接続クローズ
            /// </summary>
            MOM_CLOSE = 0x03C8,
            /// <summary>
            /// 送信終了
            /// </summary>
            MOM_DONE =  0x3C9
        }

        /// <summary>
        /// MIDI OUT DEVICE CAPABILITIES structure
        /// </summary>
        public struct MIDIOUTCAPS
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
            /// Technology: MidiPort(1)
            /// </summary>
            public UInt16 wTechnology;
            /// <summary>
            /// Voices: Internal Synth Channels
            /// </summary>
            public UInt16 wVoices;
            /// <summary>
            /// Notes: Internal Synth Notes
            /// </summary>
            public UInt16 wNotes;
            /// <summary>
            /// ChannelMask: Supported ChannelMask: Bit 0 first channel 
            /// </summary>
            public UInt16 wChannelMask;
            /// <summary>
            /// Support flags: VOLUME 
            /// </summary>
            public UInt32 dwSupport;
            /// <summary>
            /// Calculate structure size
            /// </summary>
            /// <returns></returns>
            static public UInt32 Size()
            {
                // The size passed as uSize to midiOutGetDevCaps; it follows the marshalled layout,
                // including the 32-character name field.
                return (UInt32)Marshal.SizeOf(typeof(MIDIOUTCAPS));
            }
        }

        /// <summary>
        /// Retrieves the number of MIDI output devices present in the system.
        /// </summary>
        /// <returns>The number of MIDI output devices present in the system.</returns>
        [DllImport("winmm.dll")]
        public static extern UInt32 midiOutGetNumDevs();

        /// <summary>
        /// Retrieves the capabilities of a MIDI output device.
        /// </summary>
        /// <param name="deviceId"> Identifier of the MIDI output device. </param>
        /// <param name="capabilities">Pointer to a MIDIOUTCAPS structure</param>
        /// <param name="uSize">The size, in bytes, of the MIDIOUTCAPS structure.</param>
        /// <returns>MMRESULT</returns>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiOutGetDevCaps(uint deviceId, ref MIDIOUTCAPS capabilities, uint uSize);

        /// <summary>
        ///  open a specified MIDI output device for playback.
        /// </summary>
        /// <param name="lphMidiOut">Pointer to an HMIDIOUT handle.</param>
        /// <param name="uDeviceID">Identifier of the MIDI output device to open.</param>
        /// <param name="dwCallback">Specifies the address of a fixed callback function or an event handle</param>
        /// <param name="dwInstance">User-instance data passed to the callback mechanism.</param>
        /// <param name="dwFlags">Callback flag for opening the device.</param>
        /// <returns>MMRESULT</returns>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiOutOpen(ref IntPtr lphMidiOut, uint uDeviceID, IntPtr dwCallback, IntPtr dwInstance, uint dwFlags);

        /// <summary>
        ///  closes the given MIDI output device. 
        ///  If buffers are still in the queue, the device is reset before it is closed.
        /// </summary>
        /// <param name="hMidiOut"> handle from a previous successful call</param>
        /// <returns>MMRESULT</returns>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiOutClose(IntPtr hMidiOut);

        /// <summary>
        /// Sends a short MIDI message to the specified MIDI output device.
        /// </summary>
        /// <param name="hMidiOut"></param>
        /// <param name="dwMsg"></param>
        /// <returns></returns>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiOutShortMsg(IntPtr hMidiOut, uint dwMsg);

        /// <summary>
        /// sends a message to the MIDI mapper.
        /// midiOutMessage sends messages directly to a device driver, 
        /// but you cannot directly send a driver the following MIDI messages: 
        /// MIDIOUTC_CACHEPATCHES, MIDIOUTC_CACHEDRUMPATCHES, MIDIOUT_CACHE_PATCHES, and MIDIOUT_CACHE_DRUMPATCHES.
        /// </summary>
        /// <param name="hMidiOut">hMidiOut</param>
        /// <param name="msg">msg</param>
        /// <param name="dw1">dw1</param>
        /// <param name="dw2">dw2</param>
        /// <returns>Returns MMSYSERR_NOERROR if successful or an error otherwise. </returns>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiOutMessage(IntPtr hMidiOut, uint msg, IntPtr dw1, IntPtr dw2);

        /// <summary>
        /// Sends a system exclusive MIDI message to the specified MIDI Out device for playback.
        /// </summary>
        /// <param name="hMidiOut">hMidiOut</param>
        /// <param name="lpMidiOutHdr">Pointer to a MIDIHDR structure </param>
        /// <param name="uSize">Size, in bytes, of the MIDIHDR structure.</param>
        /// <returns>MMRESULT</returns>
        [DllImport("winmm.dll")]
        public static extern MMRESULT midiOutLongMsg(IntPtr hMidiOut, IntPtr lpMidiOutHdr, uint uSize);


        [DllImport("winmm.dll")]
        private static extern int midiOutGetErrorText(MMRESULT errCode,
          StringBuilder errMsg, int sizeOfErrMsg);

        //
        // ############################# Helper Methods ############################
        // Utility functions to simplify the exceptionhandling for the caller
        //
        /// <summary>
        /// Returns the error message
        /// </summary>
        /// <param name="mmr"></param>
        /// <returns></returns>
        public static String GetErrorText(MMRESULT mmr)
        {
            // 256 matches the buffer size passed to the call, so the text can never be longer than
            // the builder.
            StringBuilder sb = new StringBuilder(256); // MAXERRORLENGTH
            midiOutGetErrorText(mmr, sb, 256);
            return sb.ToString();
        }
        /// <summary>
        /// throw exception for th given error condition
        /// </summary>
        /// <param name="mmr"></param>
        public static void ThrowExceptionForHR(MMRESULT mmr)
        {
            // If mmr is not MMSYSERR_NOERROR then throw an exception
            if (mmr != MMRESULT.MMSYSERR_NOERROR)
                throw new System.SystemException(GetErrorText(mmr));
        }
    }

}
