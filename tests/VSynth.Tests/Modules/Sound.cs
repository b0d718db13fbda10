using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BaseLib.Settings;
using SymbolLib;
using VSynth.Settings;
using VSynth.Sound;
using Utilities;
using VSynth.Sound.Generate;
using VSynth.ToolBox;
using Xunit;

namespace VSynth.Tests.Modules
{
    /// <summary>
    /// A sound as the program makes one: the settings and main form that Program.Main builds (never
    /// shown, so AfterLoad does not run), the serializers the splash sets, File > New Sound, and
    /// modules dropped from the toolbox onto the struct view.
    /// </summary>
    public static class Sound
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] argv);

        static MainForm _Main;

        public static MainForm Main
        {
            get
            {
                if (_Main == null)
                {
                    // CompilerScript compiles against Application.ExecutablePath: name VSynth.exe as the program.
                    string exe = typeof(MainForm).Assembly.Location;
                    mono_runtime_set_main_args(1, new[] { exe });
                    Type program = typeof(MainForm).Assembly.GetType("VSynth.Program");
                    InfoSettings info = null;
                    ((ApplicationFilePath)new BaseLib.Settings.Settings()).Read<InfoSettings>(ref info);
                    info.Check();
                    program.GetField("InfoSettings").SetValue(null, info);
                    _Main = new MainForm();
                    program.GetField("MainForm").SetValue(null, _Main);
                    Call(_Main, "ReadOptions", true);
                    // A handle for BeginInvoke, without Show (whose Load would post AfterLoad).
                    _Main.Handle.ToString();
                    Global.SetSerializeVars();
                }
                return _Main;
            }
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, Any).Invoke(target, args);
        }

        /// <summary>File > New Sound; the new tab's control.</summary>
        public static SoundUserControl New()
        {
            Call(Main, "newSoundToolStripMenuItem_Click", Main, EventArgs.Empty);
            SSymbolTabControl tabs = (SSymbolTabControl)typeof(MainForm).GetField("SoundTabControl", Any).GetValue(Main);
            return (SoundUserControl)tabs.SelectedControl;
        }

        /// <summary>Drops a module from the toolbox onto the struct view at (x, y); the module inserted.</summary>
        public static T Drop<T>(this SoundUserControl sound, int x = 20, int y = 20) where T : StructInOutSymbol
        {
            return (T)sound.Drop(typeof(T), x, y);
        }

        public static StructInOutSymbol Drop(this SoundUserControl sound, Type module, int x, int y)
        {
            PanelStructUserControl view = sound.PanelStruct;
            string data = ToolBoxUserControl.CreateCopyData(module);
            view.InsertSymbols(data, view.StructPanel.PointToScreen(new Point(x, y)), view.StructPanel);
            return (StructInOutSymbol)sound.SoundModule.StructSymbols.Symbols.List.FindLast(s => s.GetType() == module);
        }

        /// <summary>Drags a wire in the struct view from one socket to another, as the mouse does.</summary>
        public static void Wire(this SoundUserControl sound, StructInOutput from, StructInOutput to)
        {
            SymbolControlManager view = sound.PanelStruct.StructPanel;
            Point a = Center(from.GetRect), b = Center(to.GetRect);
            view.PaintDevice.DocToView(ref a);
            view.PaintDevice.DocToView(ref b);
            view.SymbolManager.MouseDown(view.PaintDevice, new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
            view.SymbolManager.MouseMove(view.PaintDevice, new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
            view.SymbolManager.MouseUp(view.PaintDevice, new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
        }

        /// <summary>Selects the module's bag in the main form's grid and enters a value, as a user does.</summary>
        public static void Edit(SSymbol module, string label, object value)
        {
            GridItem item = Item(Main, module, label);
            object[] args = { value, null };
            item.GetType().GetMethod("SetValue", Any).Invoke(item, args);
            Assert.Null(args[1]);
        }

        /// <summary>The module's row in the form's grid, once its bag is selected there.</summary>
        public static GridItem Item(MainForm main, SSymbol module, string label)
        {
            main.SetProperty(module.GetPropertyBag());
            GridItem item = main.PropertyControl.propertyGrid.SelectedGridItem;
            while (item.Parent != null)
                item = item.Parent;
            return Find(item, label);
        }

        static GridItem Find(GridItem item, string label)
        {
            if (item.Label == label && item.PropertyDescriptor != null)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = Find(child, label);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The sound's generator, built from the modules' script as the sound's build thread builds it.</summary>
        public static ISoundGenerator Compile(this SoundUserControl sound)
        {
            bool same;
            ISoundGenerator generator = MonoPolyModules.CreateSoundGenerator(sound.SoundModule, out same);
            Assert.NotNull(generator);
            // The buffers and rate the worker thread gives a generator it takes up.
            WaveGenerator waves = new WaveGenerator(Rate);
            generator.SampleRate = Rate;
            generator.SampleRateLessOne = Rate - 1;
            generator.SinusBuffer = waves.Sinus;
            generator.RectBuffer = waves.Rect;
            generator.TriangleBuffer = waves.Triangle;
            generator.SawBuffer = waves.Saw;
            generator.RandomBuffer = waves.Random;
            generator.Init();
            generator.IsWorking = true;
            return generator;
        }

        public const int Rate = 44100;

        /// <summary>Runs the generator for n frames, as a sound worker thread does; the left channel.</summary>
        public static double[] Run(this ISoundGenerator generator, int n, double[] input = null)
        {
            generator.WaveOutLeft = new double[n];
            generator.WaveOutRight = new double[n];
            generator.WaveInLeft = generator.WaveInRight = input ?? new double[n];
            for (generator.WorkIndex = 0; generator.WorkIndex < n; generator.WorkIndex++)
                generator.Work();
            return generator.WaveOutLeft;
        }

        public static double[] Sine(double frequency, int n)
        {
            double[] samples = new double[n];
            for (int i = 0; i < n; i++)
                samples[i] = Math.Sin(2 * Math.PI * frequency * i / Rate);
            return samples;
        }

        /// <summary>Root mean square of the samples from 'from' on.</summary>
        public static double Rms(double[] samples, int from = 0)
        {
            double sum = 0;
            for (int i = from; i < samples.Length; i++)
                sum += samples[i] * samples[i];
            return Math.Sqrt(sum / (samples.Length - from));
        }

        static Point Center(Rectangle r)
        {
            return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
        }
    }
}
