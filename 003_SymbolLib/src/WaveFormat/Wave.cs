namespace WaveFormat
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class Wave
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct MMTIME
        {
            public Wave.MIMETYPE wType;
            public Wave.unionU u;
            public static uint Size()
            {
                return (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(Wave.MMTIME));
            }
        }

        /// <summary>
        /// This sequential layout is passed to the waveOut functions, so the field order and sizes
        /// must stay as they are.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WAVEFORMATEX
        {
            public WAVEFORMATTAG wFormatTag;
            public short nChannels;
            public int nSamplesPerSec;
            public uint nAvgBytesPerSec;
            public short nBlockAlign;
            public short wBitsPerSample;
            public short cbSize;
            
            public static uint Size()
            {
                return (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(Wave.WAVEFORMATEX));
            }

            /// <summary>
            /// Create the Format for one Channel. Mono = one Channel for Stereo two Channel.
            /// </summary>
            /// <param name="samplesPerSec">Recomended is 44100.</param>
            /// <param name="bitsPerSample">Recomended is 16.</param>
            public static WAVEFORMATEX CreateFrom(int samplesPerSec, short bitsPerSample, short channels)
            {
                WAVEFORMATEX wFormat = new WAVEFORMATEX();
                wFormat.wFormatTag = WAVEFORMATTAG.WAVE_FORMAT_PCM;
                wFormat.nSamplesPerSec = samplesPerSec; // 44100;
                wFormat.nChannels = (short)channels;
                wFormat.wBitsPerSample = bitsPerSample;
                // Uses integer division: 16 bits gives 2 bytes, so stereo 16-bit has a 4-byte
                // block. At 44100 Hz that is 176400 bytes per second.
                wFormat.nBlockAlign = (short)(wFormat.nChannels * (wFormat.wBitsPerSample / 8));
                wFormat.nAvgBytesPerSec = (uint)(wFormat.nSamplesPerSec * wFormat.nBlockAlign);
                wFormat.cbSize = (short)WAVEFORMATEX.Size();

                return wFormat;
            }

            /// <summary>
            /// Important for Wave-Library
            /// </summary>
            public override bool Equals(object other)
            {
                // Only tag, channels, rate and bits are compared, since block align and byte rate
                // follow from them. other must be a boxed WAVEFORMATEX; any other type throws, and
                // so does null.
                WAVEFORMATEX wFormat = (WAVEFORMATEX)other;
                return this.wFormatTag == wFormat.wFormatTag
                    && this.nChannels == wFormat.nChannels
                    && this.nSamplesPerSec == wFormat.nSamplesPerSec
                    && this.wBitsPerSample == wFormat.wBitsPerSample;
            }

            /// <summary>
            /// Important for Wave-Library! Not tested yet.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Values for MMTIME.wType, one bit each.
        /// </summary>
        public enum MIMETYPE
        {
            TIME_MS = 0x0001,
            TIME_SAMPLES = 0x0002,
            TIME_BYTES = 0x0004,
            TIME_SMPTE = 0x0008,
            TIME_MIDI = 0x0010,
            TIME_TICKS = 0x0020
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct structMidi
        {
            public int songptrpos;
        };

        [StructLayout(LayoutKind.Sequential)]
        public struct structSmpte
        {
            public byte hour;
            public byte min;
            public byte sec;
            public byte frame;
            public byte fps;
            public byte dummy;
            public byte pad0;
            public byte pad1;
        };

        /// <summary>
        /// All members overlay offset 0, and only the one selected by MMTIME.wType is meaningful.
        /// structSmpte makes the union 8 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct unionU
        {
            [FieldOffset(0)]
            public int ms;
            [FieldOffset(0)]
            public int sample;
            [FieldOffset(0)]
            public int cb;
            [FieldOffset(0)]
            public int ticks;
            [FieldOffset(0)]
            public structSmpte smpte;
            [FieldOffset(0)]
            public structMidi midi;
        }
    }
}
