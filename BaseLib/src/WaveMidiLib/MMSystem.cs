using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WaveMidiLib.MMSystem
{
    /// <summary>
    /// Result of the winmm functions. It is their return type in P/Invoke, so it stays 4 bytes.
    /// </summary>
    public enum MMRESULT : uint
    {
        MMSYSERR_NOERROR = 0,
        MMSYSERR_ERROR = 1,
        MMSYSERR_BADDEVICEID = 2,
        MMSYSERR_NOTENABLED = 3,
        MMSYSERR_ALLOCATED = 4,
        MMSYSERR_INVALHANDLE = 5,
        MMSYSERR_NODRIVER = 6,
        MMSYSERR_NOMEM = 7,
        MMSYSERR_NOTSUPPORTED = 8,
        MMSYSERR_BADERRNUM = 9,
        MMSYSERR_INVALFLAG = 10,
        MMSYSERR_INVALPARAM = 11,
        WAVERR_BADFORMAT = 32,
        WAVERR_STILLPLAYING = 33,
        WAVERR_UNPREPARED = 34,
        WAVERR_SYNC = 35,
        MIDIERR_UNPREPARED = 64,
        MIDIERR_STILLPLAYING = 65,
        MIDIERR_NOMAP = 66,
        MIDIERR_NOTREADY = 67,
        MIDIERR_NODEVICE = 68,
        MIDIERR_INVALIDSETUP = 69,
        MIDIERR_BADOPENMODE = 70,
        MIDIERR_DONT_CONTINUE = 71
    }

    /// <summary>
    /// A failed winmm call; Result holds its code and Message the system's text for it.
    /// </summary>
    public class MMException : Exception
    {
        [DllImport("winmm.dll")]
        private static extern MMRESULT midiInGetErrorText(MMRESULT mmrError, StringBuilder pszText, uint cchText);

        public MMRESULT Result { get; private set; }

        public MMException(MMRESULT result)
            : base(GetErrorText(result) + " (" + result + ")")
        {
            Result = result;
        }

        /// <summary>
        /// Throws an MMException for every result but MMSYSERR_NOERROR.
        /// </summary>
        public static void Try(MMRESULT result)
        {
            if (result != MMRESULT.MMSYSERR_NOERROR)
                throw new MMException(result);
        }

        private static string GetErrorText(MMRESULT result)
        {
            // 256 = MAXERRORLENGTH, the buffer and the count passed must stay equal.
            StringBuilder sb = new StringBuilder(256);
            midiInGetErrorText(result, sb, 256);
            return sb.ToString();
        }
    }
}

namespace WaveMidiLib.Wave
{
    /// <summary>
    /// How a device opened with waveInOpen/waveOutOpen/midiInOpen reports to its owner.
    /// </summary>
    [Flags]
    public enum CALLBACK : uint
    {
        CALLBACK_NULL = 0x00000,
        CALLBACK_WINDOW = 0x10000,
        CALLBACK_THREAD = 0x20000,
        CALLBACK_FUNCTION = 0x30000,
        CALLBACK_EVENT = 0x50000
    }
}
