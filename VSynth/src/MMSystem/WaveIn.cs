/*
 * Declares the winmm.dll waveIn entry points needed to record audio from a wave input device, the
 * WAVEINCAPS structure they fill, and two helpers that turn an MMRESULT code into text or an
 * exception. winmm expects recording in this order: open a device to get a handle, prepare each
 * WAVEHDR and add it as a buffer, start, then stop or reset, unprepare the headers and close the
 * handle. Every import except waveInGetNumDevs and waveInMessage returns an MMRESULT that
 * ThrowExceptionForHR can check.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using WaveFormat;
using MMSystem;
using WaveMidiLib.MMSystem;

namespace MMSystem
{
    public class WaveIn
    {
        #region Declarations for the message interface methods

        [DllImport("winmm.dll", EntryPoint = "waveInMessage")]
        public static extern int waveInMessage(
            IntPtr hwi, 
            int uMsg, 
            IntPtr dw1, 
            IntPtr dw2);

        #endregion

        #region Structs

        /// <summary>
        /// Sequential layout with ANSI strings so the struct matches winmm's byte layout for the
        /// caps that waveInGetDevCaps fills through its ref argument.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct WAVEINCAPS
        {
            public UInt16 wMid;
            public UInt16 wPid;
            public UInt32 vDriverVersion;
            /// <summary>
            /// The device name is a fixed 32-character inline buffer, so longer names come back cut
            /// to fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] 
            public string szPname;
            public Wave.FORMAT_WAVECAPS dwFormats;
            public UInt16 wChannels;
            public UInt16 wReserved;
            public override string ToString()
            {
                return this.szPname;
            }
            /// <summary>
            /// Joins the name and the numeric ids with no separator between the numbers, e.g. name
            /// "Mic", wMid 1, wPid 2, version 3 gives "[Mic]123".
            /// </summary>
            public string CreateId()
            {
                return "[" + this.szPname + "]" + wMid.ToString() + wPid.ToString() + vDriverVersion.ToString();
            }

        };
        #endregion

        #region Function Imports

        [DllImport("winmm.dll", EntryPoint = "waveInGetErrorText")]
        public static extern MMRESULT
            waveInGetErrorText(
            MMRESULT mmrError,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder pszText,
            UInt32 cchText);

        [DllImport("winmm.dll", EntryPoint = "waveInGetID")]
        public static extern MMRESULT waveInGetID(
            IntPtr hwi, 
            ref Int32 puDeviceID);

        [DllImport("winmm.dll", EntryPoint = "waveInGetNumDevs")]
        public static extern UInt32 waveInGetNumDevs();

        /// <summary>
        /// The last argument is the byte size of the WAVEINCAPS passed in, so winmm knows how much
        /// it may write.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveInGetDevCaps")]
        public static extern MMRESULT waveInGetDevCaps(
            UInt32 uDeviceID,
            ref WAVEINCAPS caps,
            UInt32 cbMidiInCaps);

        [DllImport("winmm.dll", EntryPoint = "waveInOpen")]
        public static extern MMRESULT waveInOpen(
            ref IntPtr hWaveIn,
            UInt32 deviceId,
            ref WaveFormat.Wave.WAVEFORMATEX wfx,
            IntPtr dwCallBack,
            IntPtr dwInstance,
            WaveMidiLib.Wave.CALLBACK dwFlags);

        [DllImport("winmm.dll", EntryPoint = "waveInStart")]
        public static extern MMRESULT waveInStart(
            IntPtr hwi);

        [DllImport("winmm.dll", EntryPoint = "waveInStop")]
        public static extern MMRESULT waveInStop(
            IntPtr hwi
            );

        /// <summary>
        /// A header must be prepared on the open handle before waveInAddBuffer queues it, and
        /// unprepared before waveInClose; uSize is the byte size of the WAVEHDR.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "waveInPrepareHeader")]
        public static extern MMRESULT
            waveInPrepareHeader(
            IntPtr hwi,
            ref Wave.WAVEHDR lpWaveInHdr,
            int uSize
            );

        [DllImport("winmm.dll", EntryPoint = "waveInUnprepareHeader")]
        public static extern MMRESULT
            waveInUnprepareHeader(
            IntPtr hwi,
            ref Wave.WAVEHDR lpWaveInHdr,
            int uSize
            );

        [DllImport("winmm.dll", EntryPoint = "waveInAddBuffer")]
        public static extern MMRESULT waveInAddBuffer(
            IntPtr hwi,
            ref Wave.WAVEHDR pwh,
            int cbwh
            );

        [DllImport("winmm.dll", EntryPoint = "waveInReset")]
        public static extern MMRESULT waveInReset(
            IntPtr hwi
            );

        [DllImport("winmm.dll", EntryPoint = "waveInClose")]
        public static extern MMRESULT waveInClose(
            IntPtr hwi
            );

        #endregion

        /// <summary>
        /// Uses a 256-character buffer and passes that same capacity, so the driver's message is
        /// cut to fit.
        /// </summary>
        public static string GetErrorText(MMRESULT mmr)
        {
            StringBuilder sb = new StringBuilder(256);
            waveInGetErrorText(mmr, sb, 256);
            return sb.ToString();
        }

        /// <summary>
        /// Any result other than MMSYSERR_NOERROR becomes a SystemException carrying the text from
        /// GetErrorText.
        /// </summary>
        public static void ThrowExceptionForHR(MMRESULT mmr)
        {
            if (mmr != MMRESULT.MMSYSERR_NOERROR)
                throw new System.SystemException(WaveIn.GetErrorText(mmr));
        }
    }
}
