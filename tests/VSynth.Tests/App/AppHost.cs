using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BaseLib.Settings;
using VSynth.Settings;
using Xunit;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace VSynth.Tests.App
{
    /// <summary>
    /// Builds what Program.Main and MainForm build, behind the licence checks: InfoSettings read as
    /// Program.Main reads them, then the main window with its Load work, never its AfterLoad.
    /// </summary>
    static class AppHost
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        public static readonly Type Program = typeof(MainForm).Assembly.GetType("VSynth.Program");

        /// <summary>
        /// BaseLib.Settings writes below Application.UserAppDataPath, which Mono takes from
        /// XDG_CONFIG_HOME at each call: this test run gets a folder of its own beside the test
        /// assembly, so a developer's settings stay untouched.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseOwnSettingsFolder()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(AppHost).Assembly.Location), "settings");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            try { return type.GetMethod(method, Any).Invoke(target is Type ? null : target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static T Field<T>(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            return (T)type.GetField(name, Any).GetValue(target is Type ? null : target);
        }

        public static InfoSettings Info { get { return Field<InfoSettings>(Program, "InfoSettings"); } }

        public static string Resource(string name)
        {
            return (string)typeof(MainForm).Assembly.GetType("VSynth.Properties.Resources").GetProperty(name, Any).GetValue(null);
        }

        /// <summary>
        /// Program.Main's settings reading: InfoSettings through BaseLib.Settings, then Check.
        /// </summary>
        public static InfoSettings ReadInfoSettings()
        {
            InfoSettings info = null;
            ((ApplicationFilePath)new BaseLib.Settings.Settings()).Read<InfoSettings>(ref info);
            info.Check();
            Program.GetField("InfoSettings", Any).SetValue(null, info);
            return info;
        }

        /// <summary>
        /// Program.Main: the settings read, then new MainForm() and its Load handler. The window
        /// has no handle yet, so the handler's last line, BeginInvoke(AfterLoad), throws and posts
        /// nothing: AfterLoad and its CPData never run. Load is unhooked before the handle is made
        /// (the owner of the modal dialogs), so nothing can run it again.
        /// </summary>
        public static MainForm Start(bool fresh = true)
        {
            // Plain stand-in devices: earlier tests leave these naming their deleted files.
            foreach (string name in new[] { "VSYNTH_AUDIO_IN_WAV", "VSYNTH_AUDIO_OUT_WAV", "VSYNTH_MIDI_IN", "VSYNTH_MIDI_OUT" })
                Environment.SetEnvironmentVariable(name, null);
            if (fresh)
            {
                BaseLib.Settings.Settings settings = new BaseLib.Settings.Settings();
                settings.Delete<InfoSettings>();
                settings.Delete<AppSettings>();
                settings.Delete<VSynth.FileControl.FileSettings>();
            }
            ReadInfoSettings();

            MainForm form = new MainForm();
            Program.GetField("MainForm", Any).SetValue(null, form);
            Assert.False(form.IsHandleCreated);
            InvalidOperationException posted = Assert.Throws<InvalidOperationException>(() => Call(form, "MainForm_Load", form, EventArgs.Empty));
            Assert.Contains("BeginInvoke", posted.StackTrace);
            form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, typeof(MainForm).GetMethod("MainForm_Load", Any));
            form.CreateControl();
            return form;
        }

        /// <summary>
        /// What MainForm_FormClosed does without saving (ToDo thread, worker), the devices let go
        /// and the process priority that ReadOptions raised put back.
        /// </summary>
        public static void Close(MainForm form)
        {
            form.ToDoThread.Stop();
            form.SoundsWorkerThread.Close();
            form.MidiInDevice = null;
            form.SoundsWorkerThread.SetWaveInDevice(null, true);
            form.SoundsWorkerThread.SetWaveOutDevice(null, true);
            Pump(200);
            form.Dispose();
            System.Diagnostics.Process.GetCurrentProcess().PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;
        }

        public static void Pump(int ms)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(10))
                Application.DoEvents();
        }

        /// <summary>
        /// Runs open, which shows a modal dialog, and answers like a user: at each tick the newest
        /// shown window that was not there before goes to the next step. Steps post their clicks
        /// (Click), so a box that a click opens runs outside the tick. A window that no step
        /// expects is closed after 5 s, so a test fails instead of hanging. Mono shows a MessageBox
        /// as such a window too (its text in the field msgbox_text).
        /// </summary>
        public static void Modal(Action open, params Action<Form>[] steps)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            int step = 0, idle = 0;
            Form last = null;
            Exception error = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !before.Contains(f));
                    if (top != null && top != last && step < steps.Length && error == null)
                    {
                        last = top;
                        idle = 0;
                        try { steps[step++](top); }
                        catch (Exception ex) { error = ex; top.Close(); }
                    }
                    else if (top != null && ++idle > 100)
                        top.Close();
                };
                timer.Start();
                open();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            Assert.Equal(steps.Length, step);
        }

        public static void Click(Form form, IButtonControl button)
        {
            form.BeginInvoke(new MethodInvoker(button.PerformClick));
        }

        public static T Page<T>(Form dialog) where T : Control
        {
            return Descendants(dialog).OfType<T>().Single(c => c.Visible);
        }

        public static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }
    }
}
