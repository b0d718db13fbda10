/*
 * Starts the whole application on its own STA thread with a message loop, and gives tests ways
 * into it. Call and Get reach members by reflection, Ui runs code on that thread, and Listen,
 * Frequency and Peak read the audio the output device writes to OutWav. The constructor blocks
 * until startup has finished and waits for the WAV file to appear, and a startup exception is
 * rethrown on the calling thread. A timer on the UI thread closes modal boxes and records their
 * texts in Boxes. Dispose closes the sounds worker, ends the message loop and deletes the
 * temporary files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using VSynth.Forms;
using VSynth.Settings;

namespace VSynth.Tests.SoundEngine
{
    /// <summary>
    /// The program as Program.Main and MainForm.AfterLoad build it, behind the licence check: the
    /// settings, the main window (never shown, so AfterLoad never runs), the splash's serializers,
    /// the volume, the audio out device of the stand-in and the sounds worker, on one UI thread with
    /// its own message loop. Modal boxes are closed as they open ("No" where there is one) and their
    /// texts kept in Boxes.
    /// </summary>
    public sealed class Engine : IDisposable
    {
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] argv);

        /// <summary>
        /// Program is a type in the application assembly reached by name; Call with a null target
        /// invokes its static methods.
        /// </summary>
        public static readonly Type Program = typeof(MainForm).Assembly.GetType("VSynth.Program");
        /// <summary>
        /// GetTempFileName creates both files; OutWav is deleted in the constructor, so its
        /// reappearance shows that the output device has started writing.
        /// </summary>
        public readonly string OutWav = Path.GetTempFileName(), MidiOut = Path.GetTempFileName();
        public readonly List<string> Boxes = new List<string>();
        public MainForm MainForm;
        public int SampleRate;
        readonly Thread _Ui;

        public Engine()
        {
            // Sets the process's main arguments so that the executable path is VSynth.exe next to
            // the application assembly.
            mono_runtime_set_main_args(1, new[] { Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "VSynth.exe") });
            File.Delete(OutWav);
            ManualResetEvent ready = new ManualResetEvent(false);
            Exception failed = null;
            _Ui = new Thread(() =>
            {
                try
                {
                    InfoSettings info = null;
                    new BaseLib.Settings.Settings().Read(ref info);
                    info.Check();
                    Program.GetField("InfoSettings").SetValue(null, info);
                    MainForm = new MainForm();
                    Program.GetField("MainForm").SetValue(null, MainForm);
                    // Reading Handle creates the window handle that Invoke needs later, without
                    // showing the form.
                    IntPtr handle = MainForm.Handle;
                    Call(MainForm, "ReadOptions", true);
                    SplashInitializeForm.SplashInitialize(MainForm);
                    Call(MainForm, "AudioOutVolume_Handler", MainForm.AppSettings.Audio.AudioOut.Volume);
                    // Exceptions from the sounds worker are passed on to Program's AddMessage.
                    MainForm.SoundsWorkerThread.ExceptionEvent = (text, ex, fromWorker) => Call(null, "AddMessage", text, ex, false);
                    // set where it is read (other test classes set it too)
                    Environment.SetEnvironmentVariable("VSYNTH_AUDIO_OUT_WAV", OutWav);
                    MainForm.CreateWaveOutDevice(MainForm.AppSettings.Audio.AudioOut.CurrentWaveDeviceInfo);
                    MainForm.SoundsWorkerThread.Start();
                    // The timer ticks on this thread every 50 ms, so CloseBoxes also runs while a
                    // modal box has its own message loop.
                    System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 50 };
                    boxes.Tick += CloseBoxes;
                    boxes.Start();
                }
                catch (Exception ex)
                {
                    failed = ex;
                }
                // ready is set whether startup failed or not, so the constructor never waits
                // forever; the message loop runs only after a clean start.
                ready.Set();
                if (failed == null)
                    Application.Run();
            });
            _Ui.SetApartmentState(ApartmentState.STA);
            _Ui.Start();
            ready.WaitOne();
            if (failed != null)
                throw failed;
            // Polls for up to about 10 s for the device to create the WAV file.
            WaitFor(() => File.Exists(OutWav));
        }

        void CloseBoxes(object sender, EventArgs e)
        {
            // ToList copies the modal forms first, since clicking or closing a form changes
            // Application.OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                // Boxes that have a private msgbox_text field are recorded by that text, and other
                // modal forms by their type name.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                // Boxes is locked because this runs on the UI thread while tests read the list
                // from their own thread.
                lock (Boxes)
                    Boxes.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
                // Pressing No declines a question; forms without that button are simply closed.
                Button no = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "No");
                if (no != null)
                    no.PerformClick();
                else
                    form.Close();
            }
        }

        /// <summary>A method of target (of Program when null), public or not.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            return (target == null ? Program : target.GetType()).GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        public T Ui<T>(Func<T> func)
        {
            // Invoke runs func on the UI thread and waits for it, returning its result as object,
            // which is cast back to T.
            return (T)MainForm.Invoke(func);
        }

        public void Ui(System.Action action)
        {
            MainForm.Invoke(action);
        }

        /// <summary>Program.ListErrorMessages, with the exceptions.</summary>
        public List<string> Errors
        {
            // Each entry is shown as its text followed by its public Exception field, read by
            // reflection.
            get { return ((System.Collections.IList)Program.GetField("ListErrorMessages").GetValue(null)).Cast<object>().Select(o => o + ": " + o.GetType().GetField("Exception").GetValue(o)).ToList(); }
        }

        /// <summary>
        /// The left channel (16 bit stereo) that the stand-in plays during the given milliseconds,
        /// once what was in the device buffer has played out.
        /// </summary>
        public short[] Listen(int milliseconds)
        {
            // The first 250 ms let audio already queued in the device play out before the starting
            // size is taken.
            Thread.Sleep(250);
            long start = new FileInfo(OutWav).Length;
            Thread.Sleep(milliseconds);
            using (FileStream stream = new FileStream(OutWav, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The new byte count is rounded down to whole frames; one 16-bit stereo frame is 4
                // bytes.
                byte[] data = new byte[(stream.Length - start) / 4 * 4], header = new byte[44];
                stream.Read(header, 0, 44);
                // Bytes 24 to 27 of a standard 44-byte WAV header hold the sample rate.
                SampleRate = BitConverter.ToInt32(header, 24);
                stream.Seek(start, SeekOrigin.Begin);
                stream.Read(data, 0, data.Length);
                // The first two bytes of each 4-byte frame are the left sample.
                return Enumerable.Range(0, data.Length / 4).Select(i => BitConverter.ToInt16(data, i * 4)).ToArray();
            }
        }

        /// <summary>The frequency from the zero crossings of the sounding part.</summary>
        public double Frequency(short[] samples, int rate = 0)
        {
            // Only the span between the first and last non-zero samples counts, so silence before
            // and after the sound does not lower the result.
            int first = Array.FindIndex(samples, s => s != 0), last = Array.FindLastIndex(samples, s => s != 0), crossings = 0;
            for (int i = first + 1; i <= last; i++)
                if ((samples[i - 1] < 0) != (samples[i] < 0))
                    crossings++;
            // Two crossings make one cycle: 880 crossings over 44100 sounding samples at 44100 Hz
            // give 880 / 2 * 44100 / 44100 = 440 Hz. Input with no non-zero sample returns 0.
            return first < 0 ? 0 : crossings / 2.0 * (rate == 0 ? SampleRate : rate) / (last - first + 1);
        }

        public static int Peak(short[] samples)
        {
            // Casting to int before Abs keeps -32768 from overflowing, since its absolute value
            // does not fit in a short.
            return samples.Length == 0 ? 0 : samples.Max(s => Math.Abs((int)s));
        }

        public static bool WaitFor(Func<bool> condition)
        {
            // Polls every 20 ms for up to about 10 s, then returns the condition's last value, so
            // the caller learns whether it came true.
            for (int waited = 0; waited < 10000 && !condition(); waited += 20)
                Thread.Sleep(20);
            return condition();
        }

        public void Dispose()
        {
            // The worker is closed and the message loop ended on the UI thread, which runs them.
            Ui(() =>
            {
                MainForm.SoundsWorkerThread.Close();
                Application.ExitThread();
            });
            // Waits at most 5 s for the UI thread to end before the files are deleted.
            _Ui.Join(5000);
            File.Delete(OutWav);
            File.Delete(MidiOut);
        }
    }
}
