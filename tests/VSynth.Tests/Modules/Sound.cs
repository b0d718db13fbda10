using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BaseLib.Settings;
using SymbolLib;
using VSynth.Settings;
using VSynth.Sound;
using VSynth.ToolBox;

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
        public static T Drop<T>(this SoundUserControl sound, int x = 20, int y = 20) where T : SSymbol
        {
            PanelStructUserControl view = sound.PanelStruct;
            string data = ToolBoxUserControl.CreateCopyData(typeof(T));
            view.InsertSymbols(data, view.StructPanel.PointToScreen(new Point(x, y)), view.StructPanel);
            return (T)sound.SoundModule.StructSymbols.Symbols.List.FindLast(s => s is T);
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

        static Point Center(Rectangle r)
        {
            return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
        }
    }
}
