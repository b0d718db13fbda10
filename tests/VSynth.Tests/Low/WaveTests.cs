/*
 * Tests of the wave layer: WaveConvert must turn stereo double samples into PCM bytes and back
 * without loss at each bit depth, and SaveWaveFileThread must write a PCM file with a 44-byte
 * header. The file is checked once after the completion callback fires and once after Stop follows
 * a queued buffer.
 */
using System;
using System.IO;
using System.Threading;
using WaveFile;
using WaveIO;
using Xunit;
using static WaveFormat.Wave;

namespace VSynth.Tests.Low
{
    public class WaveTests
    {
        /// <summary>
        /// Each row gives a bit depth with the smallest and largest sample value it holds; at 8
        /// bits the range is unsigned, 0 to 255.
        /// </summary>
        [Theory]
        [InlineData(8, 0, 255)]
        [InlineData(16, -32768, 32767)]
        [InlineData(24, -8388608, 8388607)]
        [InlineData(32, int.MinValue, int.MaxValue)]
        public void WaveConvertReadsBackWhatItWrites(short bits, double min, double max)
        {
            WaveConvert convert = new WaveConvert(WAVEFORMATEX.CreateFrom(44100, bits, 2));
            double[] left = { min, max, 0, 1 }, right = { max, 1, min, 0 };
            MemoryStream stream = new MemoryStream();
            convert.WriteWaveData(stream, new WaveDouble(left, right));
            // 4 frames of 2 channels, so at 16 bits the length is 4 * 2 * 16 / 8 = 16 bytes.
            Assert.Equal(4 * 2 * bits / 8, stream.Length);
            WaveDouble read = convert.Convert(stream.ToArray());
            Assert.Equal(left, read.Left);
            Assert.Equal(right, read.Right);
        }

        [Fact]
        public void SaveWaveFileThreadWritesAValidPcmFile()
        {
            string file = Path.GetTempFileName();
            ManualResetEvent done = new ManualResetEvent(false);
            Exception error = null;
            SaveWaveFileThread save = new SaveWaveFileThread(file, WAVEFORMATEX.CreateFrom(44100, 16, 2),
                (s, ex) => { if (ex != null) error = ex; else done.Set(); }, true);
            double[] left = { 0.5, -0.25, 1, 0, -1 }, right = { 0, 3.5, -3.5, 0.1, 2 };
            save.AddBuffer((double[])left.Clone(), (double[])right.Clone());
            Assert.True(done.WaitOne(5000));
            Assert.Null(error);

            BinaryReader r = new BinaryReader(new MemoryStream(File.ReadAllBytes(file)));
            Assert.Equal("RIFF", new string(r.ReadChars(4)));
            // The RIFF size counts the 36 header bytes after this field plus the data: 5 frames of
            // 4 bytes is 20, giving 56.
            Assert.Equal(36 + 5 * 4, r.ReadInt32());
            Assert.Equal("WAVEfmt ", new string(r.ReadChars(8)));
            Assert.Equal(16, r.ReadInt32());
            Assert.Equal(new[] { 1, 2 }, new int[] { r.ReadInt16(), r.ReadInt16() });
            // The byte rate is the sample rate times the 4-byte block of one 16-bit stereo frame:
            // 44100 * 4 = 176400.
            Assert.Equal(new[] { 44100, 44100 * 4 }, new[] { r.ReadInt32(), r.ReadInt32() });
            Assert.Equal(new[] { 4, 16 }, new int[] { r.ReadInt16(), r.ReadInt16() });
            Assert.Equal("data", new string(r.ReadChars(4)));
            Assert.Equal(5 * 4, r.ReadInt32());
            for (int i = 0; i < left.Length; i++)
            {
                // Each stored sample is compared with the double scaled by the 16-bit multiplier
                // and cast to short, the same conversion applied to every value in both channels.
                Assert.Equal((short)(left[i] * WaveConvert.Multiplicator_16Bits), r.ReadInt16());
                Assert.Equal((short)(right[i] * WaveConvert.Multiplicator_16Bits), r.ReadInt16());
            }

            // A buffer queued right before Stop is still written.
            save = new SaveWaveFileThread(file, WAVEFORMATEX.CreateFrom(44100, 16, 2), (s, ex) => { }, false);
            save.AddBuffer(left, right);
            save.Stop();
            // The size is the 44-byte header plus 20 data bytes, so Stop must write the buffer
            // queued just before it before it returns.
            Assert.Equal(44 + 5 * 4, new FileInfo(file).Length);
            File.Delete(file);
        }
    }
}
