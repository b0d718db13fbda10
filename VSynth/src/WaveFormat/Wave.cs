/*
 * Managed layouts of the winmm wave structures and constants, marshalled as they are to the
 * waveOut and waveIn functions. WAVEFORMATEX describes the PCM format passed to waveOutOpen.
 * WAVEHDR describes one buffer: the output device reads its dwUser in the done callback to tell
 * which of its two buffers came back, and toggles the done flag in the dwFlags of its own copy of
 * that header. MMTIME carries a playback position in the unit its wType selects, and the flag
 * enums mirror the bit fields of headers and device capabilities.
 */
namespace WaveFormat
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class Wave
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct MMTIME
        {
            /// <summary>
            /// Selects which union member holds the position; the caller sets it before passing the
            /// struct by ref to waveOutGetPosition.
            /// </summary>
            public Wave.MIMETYPE wType;
            /// <summary>
            /// Every member sits at offset 0, so only the one matching wType holds a meaningful
            /// value.
            /// </summary>
            public Wave.unionU u;
            public static uint Size()
            {
                return (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(Wave.MMTIME));
            }
        }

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
                // Worked example: 44100 Hz, 16 bits and 2 channels give nBlockAlign 2 × 2 = 4
                // bytes per frame and nAvgBytesPerSec 44100 × 4 = 176400.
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
                // Equality covers tag, channels, rate and bit depth only; nBlockAlign,
                // nAvgBytesPerSec and cbSize are ignored. The argument is unboxed without a type
                // check, so it must be a boxed WAVEFORMATEX.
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

        public enum MIMETYPE
        {
            /// <summary>
            /// Each value picks the union member: TIME_MS ms, TIME_SAMPLES sample, TIME_BYTES cb,
            /// TIME_SMPTE smpte, TIME_MIDI midi, TIME_TICKS ticks.
            /// </summary>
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
            /// <summary>
            /// With fps, dummy and two pad bytes this struct is 8 bytes, the largest union member,
            /// so it sets the size of unionU.
            /// </summary>
            public byte hour;
            public byte min;
            public byte sec;
            public byte frame;
            public byte fps;
            public byte dummy;
            public byte pad0;
            public byte pad1;
        };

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

        /// <summary>
        /// First field of WAVEFORMATEX, so it stays 2 bytes. 0 is not a format: callers use it to
        /// mark a format not read yet.
        /// </summary>
        public enum WAVEFORMATTAG : short
        {
            WAVE_FORMAT_PCM = 1
        }

        /// <summary>
        /// Header of one buffer handed to waveOutWrite/waveInAddBuffer; the sequential layout is
        /// the native one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WAVEHDR
        {
            public IntPtr lpData;
            public int dwBufferLength;
            public int dwBytesRecorded;
            /// <summary>
            /// Pointer-sized, like the native field. The output device's done callback reads it
            /// back: 0 marks its first buffer, any other value the second.
            /// </summary>
            public nuint dwUser;
            /// <summary>
            /// The output device sets WHDR_DONE in its own copy of the header when a buffer
            /// returns. GetBuffer tests it, and ReleaseBuffer clears it before queuing the buffer
            /// again.
            /// </summary>
            public WAVEHDR_FLAGS dwFlags;
            public int dwLoops;
            public IntPtr lpNext;
            public IntPtr reserved;

            public static int Size()
            {
                return System.Runtime.InteropServices.Marshal.SizeOf(typeof(Wave.WAVEHDR));
            }
        }

        [Flags]
        public enum WAVEHDR_FLAGS : uint
        {
            WHDR_NONE = 0x00,
            WHDR_DONE = 0x01,
            WHDR_PREPARED = 0x02,
            WHDR_BEGINLOOP = 0x04,
            WHDR_ENDLOOP = 0x08,
            WHDR_INQUEUE = 0x10
        }

        /// <summary>
        /// uMsg of the waveOut (MM_WOM_*) and waveIn (MM_WIM_*) callback.
        /// </summary>
        public enum CALLBACKMSG : uint
        {
            MM_WOM_OPEN = 0x3BB,
            MM_WOM_CLOSE = 0x3BC,
            /// <summary>
            /// The output callback handles only MM_WOM_OPEN, MM_WOM_CLOSE and MM_WOM_DONE; for
            /// MM_WOM_DONE, dwParam1 points to the returned WAVEHDR.
            /// </summary>
            MM_WOM_DONE = 0x3BD,
            MM_WIM_OPEN = 0x3BE,
            MM_WIM_CLOSE = 0x3BF,
            MM_WIM_DATA = 0x3C0
        }

        /// <summary>
        /// dwFormats of WAVEINCAPS/WAVEOUTCAPS: one bit per rate (11, 22, 44, 48, 96 kHz), mono or
        /// stereo, 8 or 16 bit.
        /// </summary>
        [Flags]
        public enum FORMAT_WAVECAPS : uint
        {
            /// <summary>
            /// Each rate takes four bits in the order mono 8, stereo 8, mono 16, stereo 16; e.g.
            /// WAVE_FORMAT_4S16 (0x800) is 44 kHz stereo 16 bit.
            /// </summary>
            WAVE_INVALIDFORMAT = 0x00000,
            WAVE_FORMAT_1M08 = 0x00001,
            WAVE_FORMAT_1S08 = 0x00002,
            WAVE_FORMAT_1M16 = 0x00004,
            WAVE_FORMAT_1S16 = 0x00008,
            WAVE_FORMAT_2M08 = 0x00010,
            WAVE_FORMAT_2S08 = 0x00020,
            WAVE_FORMAT_2M16 = 0x00040,
            WAVE_FORMAT_2S16 = 0x00080,
            WAVE_FORMAT_4M08 = 0x00100,
            WAVE_FORMAT_4S08 = 0x00200,
            WAVE_FORMAT_4M16 = 0x00400,
            WAVE_FORMAT_4S16 = 0x00800,
            WAVE_FORMAT_48M08 = 0x01000,
            WAVE_FORMAT_48S08 = 0x02000,
            WAVE_FORMAT_48M16 = 0x04000,
            WAVE_FORMAT_48S16 = 0x08000,
            WAVE_FORMAT_96M08 = 0x10000,
            WAVE_FORMAT_96S08 = 0x20000,
            WAVE_FORMAT_96M16 = 0x40000,
            WAVE_FORMAT_96S16 = 0x80000
        }

        /// <summary>
        /// dwSupport of WAVEOUTCAPS.
        /// </summary>
        [Flags]
        public enum SUPPORTED_FLAGS : uint
        {
            WAVECAPS_PITCH = 0x01,
            WAVECAPS_PLAYBACKRATE = 0x02,
            WAVECAPS_VOLUME = 0x04,
            /// <summary>
            /// Separate left and right volume; SetVolume packs left into the low word and right
            /// into the high word of the value it sends.
            /// </summary>
            WAVECAPS_LRVOLUME = 0x08,
            WAVECAPS_SYNC = 0x10,
            WAVECAPS_SAMPLEACCURATE = 0x20
        }
    }
}
