/*
 * Tests CoreAudio output and input devices whose endpoint audio goes through WAV files named in
 * VSYNTH_AUDIO_OUT_WAV and VSYNTH_AUDIO_IN_WAV, each set before the device is made. The output
 * test fills one buffer with a known ramp and compares the samples after the 44-byte WAV header.
 * The input test writes a 48 kHz stereo file first and collects packets until all its frames have
 * come back. A third test checks that an MMSystem output thread that fails adds one error and
 * stops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CoreAudioApi;
using Devices;
using WaveFile;
using Xunit;
using static WaveFormat.Wave;

namespace VSynth.Tests.Low
{
    public class AudioDeviceTests
    {
        static string EndpointId(DataFlow flow)
        {
            // The first active endpoint of the given direction; First throws if there is none.
            return new MMDeviceEnumerator().EnumerateAudioEndPoints(flow, DeviceState.Active).First().ID;
        }

        [Fact]
        public void OutputDevicePlaysTheBuffersIntoTheEndpointFile()
        {
            string file = Path.GetTempFileName();
            // The temp file is deleted so that only the device creates it.
            File.Delete(file);
            Environment.SetEnvironmentVariable("VSYNTH_AUDIO_OUT_WAV", file);
            WaveSettingsOutCoreAudioApi settings = new WaveSettingsOutCoreAudioApi(EndpointId(DataFlow.Render));
            settings.CheckOut();
            // Settings of the same device made anew have their own copy of the default rates.
            WaveSettingsOutCoreAudioApi other = new WaveSettingsOutCoreAudioApi(settings.DeviceId);
            other.CheckOut();
            // Removing 96000 from one settings object leaves the other's list untouched.
            settings.RemoveSampleRate(96000);
            Assert.Contains(other.WaveSettingList, w => w.SampleRate == 96000);
            List<bool> openClose = new List<bool>();
            // The callback records each open flag; a start followed by Dispose should give true,
            // then false.
            WaveOutDevice device = settings.CreateDevice((d, open) => openClose.Add(open));
            device.Start();

            // as SoundsWorkerThread: wait for room, then fill it with interleaved 16-bit stereo
            Assert.True(device.GetDoneEvent().WaitOne(2000));
            // Free room is the buffer size less the frames still queued; each frame is two shorts,
            // left and right.
            uint frames = device.BufferSizeFrames() - device.CurrentPadding();
            short[] samples = new short[frames * 2];
            for (int i = 0; i < samples.Length; i++)
                samples[i] = (short)(i * 7 - 30000);
            IntPtr buffer = device.GetBuffer(frames);
            Marshal.Copy(samples, 0, buffer, samples.Length);
            device.ReleaseBuffer(buffer, frames);
            // Waits up to 100 × 100 ms for the queued frames to drain before disposing.
            for (int i = 0; i < 100 && device.CurrentPadding() > 0; i++)
                device.GetDoneEvent().WaitOne(100);
            device.Dispose();

            Assert.Equal(new[] { true, false }, openClose);
            byte[] wav = File.ReadAllBytes(file);
            // Offset 24 of a standard WAV header holds the sample rate, and the sample data starts
            // at byte 44.
            Assert.Equal(settings.DefaultWaveFormat.nSamplesPerSec, BitConverter.ToInt32(wav, 24));
            short[] played = new short[(wav.Length - 44) / 2];
            Buffer.BlockCopy(wav, 44, played, 0, played.Length * 2);
            Assert.Equal(samples, played);
            File.Delete(file);
        }

        [Fact]
        public void InputDeviceDeliversTheFramesOfTheEndpointFile()
        {
            string file = Path.GetTempFileName();
            // 4800 frames, a tenth of a second at 48 kHz: the left channel runs from -2400 to 2399
            // and the right is its negation.
            double[] left = Enumerable.Range(0, 4800).Select(i => (double)(i - 2400)).ToArray();
            double[] right = left.Select(v => -v).ToArray();
            using (WaveFileOutput output = new WaveFileOutput(file, WAVEFORMATEX.CreateFrom(48000, 16, 2)))
                output.WriteLeftRightData(new WaveDouble(left, right));
            Environment.SetEnvironmentVariable("VSYNTH_AUDIO_IN_WAV", file);
            WaveSettingsInCoreAudioApi settings = new WaveSettingsInCoreAudioApi(EndpointId(DataFlow.Capture));
            WaveInDeviceCoreAudioApi device = settings.CreateDevice(null);
            device.Start();

            List<short> recorded = new List<short>();
            // Stops once all 9600 interleaved samples have arrived, or after 2 s with no signal.
            while (recorded.Count < left.Length * 2 && device.GetDoneEvent().WaitOne(2000))
            {
                // Each wakeup may bring several packets, so they are drained until the next size
                // is 0.
                while (device.GetNextPacketSize() != 0)
                {
                    int frames;
                    AudioClientBufferFlags flags;
                    IntPtr data = device.GetBuffer(out frames, out flags);
                    short[] packet = new short[frames * 2];
                    Marshal.Copy(data, packet, 0, packet.Length);
                    recorded.AddRange(packet);
                    device.ReleaseBuffer(data, frames);
                }
            }
            device.Dispose();

            // The WAV frames, interleaved left then right, must match the first 9600 samples
            // recorded.
            Assert.Equal(left.Zip(right, (l, r) => new[] { (short)l, (short)r }).SelectMany(p => p), recorded.Take(left.Length * 2));
            File.Delete(file);
        }

        [Fact]
        public void MMSystemThreadThatFailsReportsItAndIsNoLongerStarted()
        {
            // Program.ListErrorMessages is static and shared, read by reflection.
            System.Collections.IList errors = (System.Collections.IList)typeof(MainForm).Assembly.GetType("VSynth.Program").GetField("ListErrorMessages").GetValue(null);
            int before = errors.Count;
            WaveOutDeviceThreadMMSystem device = new WaveOutDeviceThreadMMSystem(0, WAVEFORMATEX.CreateFrom(48000, 16, 2), 4096);
            device.Open(null);
            // Waits up to 50 × 20 ms for the failed thread to clear Started.
            for (int i = 0; i < 50 && device.Started; i++)
                System.Threading.Thread.Sleep(20);
            Assert.False(device.Started);
            Assert.Equal(before + 1, errors.Count);
            // The message added here is taken out, so later checks of the shared list are not
            // affected.
            errors.RemoveAt(0);
            device.Close();
        }
    }
}
