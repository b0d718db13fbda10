/*
 * Declares P/Invoke bindings to the Windows winmm.dll waveform-audio output API, plus a marshaling
 * struct for device capabilities and helpers that turn an MMRESULT into text or an exception. The
 * handle-based calls use the nint handle that waveOutOpen returns through phwo. In the usual winmm
 * sequence, that handle goes to waveOutPrepareHeader, waveOutWrite and waveOutUnprepareHeader for
 * each buffer, and then to waveOutClose. Device queries such as waveOutGetNumDevs and
 * waveOutGetDevCapsW work on device IDs instead of handles.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Marshal = System.Runtime.InteropServices.Marshal;
using MMRESULT = WaveMidiLib.MMSystem.MMRESULT;

// ReSharper disable once CheckNamespace
namespace MMSystem
{
    public class WaveOut
    {
        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutGetID(nint hwo, ref uint puDeviceID);

        /// <summary>
        /// The callback pointer, instance value and open flags are passed to winmm unchanged. The
        /// format is passed by reference, so the struct is marshaled for the duration of the call.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutOpen(out nint phwo, uint uDeviceID, ref WaveFormat.Wave.WAVEFORMATEX pwfx, nint dwCallback, nint dwInstance, uint fdwOpen);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutClose(nint hwo);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutPause(nint hwo);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutRestart(nint hwo);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutReset(nint hwo);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutPrepareHeader(nint hwo, ref WaveFormat.Wave.WAVEHDR pwh, int cbwh);

        /// <summary>
        /// This overload takes the header as a raw pointer, for headers kept in unmanaged memory.
        /// winmm needs a header to stay at one address from prepare until unprepare.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutPrepareHeader(nint hwo, nint pwh, int cbwh);


        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutUnprepareHeader(nint hwo, ref WaveFormat.Wave.WAVEHDR pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutUnprepareHeader(nint hwo, nint pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutWrite(nint hwo, ref WaveFormat.Wave.WAVEHDR pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutWrite(nint hwo, nint pwh, int cbwh);

        [DllImport("winmm.dll")]
        public static extern int waveOutBreakLoop(nint hwo);


        [DllImport("winmm.dll")]
        public static extern int waveOutGetPitch(nint hwo, ref int pdwPitch);


        [DllImport("winmm.dll")]
        public static extern int waveOutSetPitch(nint hwo, int dwPitch);


        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutGetVolume(nint hwo, out uint pdwVolume);

        /// <summary>
        /// These overloads differ from the handle versions only by taking a uint device ID instead
        /// of an nint handle, so the argument type picks which one runs.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutGetVolume(uint uDeviceID, out uint pdwVolume);


        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutSetVolume(nint hwo, uint dwVolume);

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutSetVolume(uint uDeviceID, uint dwVolume);


        [DllImport("winmm.dll")]
        public static extern int waveOutMessage(nint hwo, int uMsg, nint dw1, nint dw2);


        /// <summary>
        /// Sequential layout with the Unicode charset matches the wide-character WAVEOUTCAPSW.
        /// szPname is marshaled as an inline buffer of 32 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WAVEOUTCAPSW
        {
            public Int16 wMid;
            public Int16 wPid;
            // ReSharper disable once InconsistentNaming
            public int vDriverVersion;   /* version of the driver */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            // ReSharper disable once InconsistentNaming
            public String szPname;		/* product name (NULL terminated string) */
            public WaveFormat.Wave.FORMAT_WAVECAPS dwFormats;
            // ReSharper disable once InconsistentNaming
            public Int16 wChannels;
            public Int16 wReserved1;
            public WaveFormat.Wave.SUPPORTED_FLAGS dwSupport;

            public override string ToString()
            {
                return szPname;
            }

            /// <summary>
            /// Builds a text key by joining the bracketed product name with the three numbers,
            /// without separators. For example, name "X" with wMid 1, wPid 2 and version 3 gives
            /// "[X]123".
            /// </summary>
            public string CreateId()
            {
                return "[" + szPname + "]" + wMid + wPid + vDriverVersion;
            }

            /// <summary>
            /// Returns the marshaled byte size, which is the value to pass as cbwoc to
            /// waveOutGetDevCapsW.
            /// </summary>
            public static UInt32 Size()
            {
                return (UInt32)Marshal.SizeOf(typeof(WAVEOUTCAPSW));
            }
        }

        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutGetDevCapsW(uint uDeviceID, ref WAVEOUTCAPSW pwoc, uint cbwoc);


        [DllImport("winmm.dll")]
        public static extern MMRESULT waveOutGetPosition(nint hwo, ref WaveFormat.Wave.MMTIME pmmt, uint cbmmt);


        [DllImport("winmm.dll")]
        public static extern int waveOutGetPlaybackRate(nint hwo, ref int pdwRate);

        [DllImport("winmm.dll")]
        public static extern int waveOutSetPlaybackRate(nint hwo, int dwRate);


        [DllImport("winmm.dll")]
        public static extern uint waveOutGetNumDevs();


        [DllImport("winmm.dll")]
        public static extern int waveOutGetErrorTextW(MMRESULT mmrError, [MarshalAs(UnmanagedType.LPWStr)]StringBuilder pszText, int cchText);

        /// <summary>
        /// The buffer capacity and the cchText argument are both 256 characters, so the text winmm
        /// writes fits in the StringBuilder.
        /// </summary>
        public static string GetErrorText(MMRESULT mmr)
        {
            StringBuilder str = new StringBuilder(256);
            WaveOut.waveOutGetErrorTextW(mmr, str, 256);
            return str.ToString();
        }

        /// <summary>
        /// Returns silently on MMSYSERR_NOERROR. Any other code is thrown as a SystemException
        /// carrying the winmm error text.
        /// </summary>
        public static void ThrowExceptionForHR(MMRESULT mmr)
        {
            if (mmr != MMRESULT.MMSYSERR_NOERROR)
            {
                throw new System.SystemException(WaveOut.GetErrorText(mmr));
            }
        }
    }
}
