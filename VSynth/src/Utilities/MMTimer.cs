using System.Runtime.InteropServices;

namespace Utilities
{
    /// <summary>
    /// The multimedia timer of winmm.
    /// </summary>
    public static class MMTimer
    {
        /// <summary>
        /// Asks for a timer resolution of period milliseconds for the process; returns 0
        /// (TIMERR_NOERROR) or 97 (TIMERR_NOCANDO).
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern uint timeBeginPeriod(uint period);
    }
}
