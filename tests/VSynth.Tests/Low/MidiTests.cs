/*
 * Tests the MIDI device layer with file-backed devices chosen by environment variables.
 * VSYNTH_MIDI_IN names a file of hex messages that feeds an input device, and VSYNTH_MIDI_OUT
 * names a file that an output route writes to. One test compiles and runs a child program to show
 * the process can end while its input device is still open.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Devices;
using MidiBase;
using Xunit;

namespace VSynth.Tests.Low
{
    public class MidiTests
    {
        /// <summary>
        /// Records the message codes that the output settings send to a registered sound.
        /// </summary>
        class Sound : VSynth.Sound.ISound
        {
            public List<int> Messages = new List<int>();
            public void Message(int msg, object param) { Messages.Add(msg); }
        }

        [Fact]
        public void MidiInDeviceHandsTheInputMessagesToItsCallback()
        {
            string file = Path.GetTempFileName();
            // Each line is one message in hex: status, data1, data2.
            File.WriteAllText(file, "90 3C 64\n80 3C 00\n");
            Environment.SetEnvironmentVariable("VSYNTH_MIDI_IN", file);
            List<int> received = new List<int>();
            List<bool> openClose = new List<bool>();
            // Opens device 0 with the first capabilities reported. The callback records true on
            // open and false on close.
            MidiInDevice device = new MidiInDevice(new MidiInDeviceInfo(0, MidiInDevice.GetDeviceCapabilities()[0]), (d, open) => openClose.Add(open));
            // Each message is packed as status << 16 | data1 << 8 | data2, so 90 3C 64 becomes
            // 0x903C64. The lock guards the list, which the device's callback writes from another
            // thread.
            device.OnData = (status, data1, data2) => { lock (received) received.Add(status << 16 | data1 << 8 | data2); };
            device.Start();
            // Waits up to 100 × 20 ms = 2 s for both messages.
            for (int i = 0; i < 100 && received.Count < 2; i++)
                Thread.Sleep(20);
            // Disposing closes the device, which records the false in openClose.
            device.Dispose();

            Assert.Equal(new[] { 0x903C64, 0x803C00 }, received);
            Assert.Equal(new[] { true, false }, openClose);
            File.Delete(file);
        }

        [Fact]
        public void ProgramEndsWithItsMidiInDeviceOpenOnceAMessageCame()
        {
            string input = Path.GetTempFileName();
            File.WriteAllText(input, "90 3C 64\n");
            // The child is written beside the MidiBase assembly so it can load that assembly at
            // run time.
            string exe = Path.Combine(Path.GetDirectoryName(typeof(MidiInDevice).Assembly.Location), "MidiInChild.exe");
            // The child opens device 0, waits up to 5 s for a message and prints whether one came.
            // It then leaves Main without disposing the device.
            CompilerResults built = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { typeof(MidiInDevice).Assembly.Location }, exe) { GenerateExecutable = true },
                @"class Child { static void Main() {
                    var came = new System.Threading.ManualResetEvent(false);
                    var device = new MidiBase.MidiInDevice(new Devices.MidiInDeviceInfo(0, MidiBase.MidiInDevice.GetDeviceCapabilities()[0]), null);
                    device.OnData += (status, data1, data2) => came.Set();
                    device.Start();
                    System.Console.WriteLine(came.WaitOne(5000)); } }");
            Assert.Empty(built.Errors);
            ProcessStartInfo start = new ProcessStartInfo("mono", exe) { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["VSYNTH_MIDI_IN"] = input;
            using (Process child = Process.Start(start))
            {
                // True means the message from the input file reached the child's callback.
                Assert.Equal("True", child.StandardOutput.ReadLine());
                bool ended = child.WaitForExit(5000);
                // A child still running after 5 s is killed so it does not outlive the test.
                if (!ended)
                    child.Kill();
                Assert.True(ended);
            }
            File.Delete(exe);
            File.Delete(input);
        }

        [Fact]
        public void RegisteredMidiOutRouteSendsToTheDevice()
        {
            string file = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("VSYNTH_MIDI_OUT", file);
            MidiOutSettings settings = new MidiOutSettings();
            settings.Check(true);
            // The default route is switched on so Register hands back a device for it.
            settings.RoutingList[MidiOutSettings.DefaultRouteName].Enabled = true;
            Sound sound = new Sound();

            MIDI.IMidiMessage device = settings.Register(MidiOutSettings.DefaultRouteName, sound);
            // The device writes the message to the output file as hex bytes, one message per line.
            device.MidiMessage(0x90, 60, 100);
            settings.UnRegister(sound);

            Assert.Equal("90 3C 64\n", File.ReadAllText(file));
            // The registered sound got exactly one message: that the MIDI output was opened.
            Assert.Equal(new[] { (int)Msg.Midi_OpenMidiOut }, sound.Messages);
            File.Delete(file);
        }
    }
}
