/*
 * Drives the VSynth main form through its menu handlers, module buttons and property-grid editors,
 * and checks the windows and dialogs these open. Each test starts a form with Start, works inside
 * try and closes it with Close in finally, so a failed assertion still tears the form down.
 * Private handlers and fields are reached by name through Call and Field. Modal runs an action,
 * and the callbacks after it handle, in order, the dialogs that action opens. Tests that need a
 * sound document first go through NewSound, which puts the form in a state where File > New Sound
 * works.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SymbolLib;
using VSynth.Forms;
using VSynth.Sound;
using VSynth.Tests.Modules;
using Xunit;
using static VSynth.Tests.App.AppHost;

namespace VSynth.Tests.App
{
    /// <summary>The windows and dialogs of the menus, the modules and the demo clock.</summary>
    [Collection("WinForms")]
    public class WindowJobTests
    {
        /// <summary>
        /// Mono's embedding call that replaces the arguments the runtime reports as the program's
        /// command line. The "__Internal" name binds it from the running process itself rather than
        /// from a separate library.
        /// </summary>
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] argv);

        /// <summary>
        /// This is four folders up from the folder of the test assembly. The help and link tests
        /// take their stub programs from stubs/bin under it.
        /// </summary>
        static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(AppHost).Assembly.Location), "..", "..", "..", ".."));

        /// <summary>
        /// Searches depth-first through the control and all its children for a runtime type with
        /// this short name. The namespace is not compared, so any type of that name matches.
        /// </summary>
        static bool Has(Control control, string type)
        {
            return control.GetType().Name == type || control.Controls.Cast<Control>().Any(c => Has(c, type));
        }

        /// <summary>
        /// What AfterLoad does after its check (serializers, audio out, sounds worker), with generated
        /// code compiled against VSynth.exe; then File > New Sound.
        /// </summary>
        static SoundUserControl NewSound(MainForm form)
        {
            // This runs before the splash setup, so anything that resolves paths from the
            // executable sees VSynth.exe's folder rather than the test runner's.
            RunAsVSynth();
            SplashInitializeForm.SplashInitialize(form);
            form.CreateWaveOutDevice(form.AppSettings.Audio.AudioOut.CurrentWaveDeviceInfo);
            form.SoundsWorkerThread.Start();
            Call(form, "newSoundToolStripMenuItem_Click", form, EventArgs.Empty);
            // The new sound is the selected page of the sound tab control, so the selection is
            // read right after the menu handler.
            return (SoundUserControl)Field<SSymbolTabControl>(form, "SoundTabControl").SelectedControl;
        }

        /// <summary>Application.ExecutablePath and StartupPath become those of VSynth.exe.</summary>
        static void RunAsVSynth()
        {
            // A single argument, the path of VSynth.exe beside the assembly that holds MainForm,
            // becomes argv[0].
            mono_runtime_set_main_args(1, new[] { Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "VSynth.exe") });
        }

        /// <summary>
        /// The "..." button of the module's row in the form's grid: the row's editor, then the value
        /// it gives set in the grid.
        /// </summary>
        static void EditInGrid(MainForm form, SSymbol module, string label)
        {
            GridItem row = Modules.Sound.Item(form, module, label);
            // The property grid must hold exactly one editor service among its descendants.
            // EditValue opens the row's editor modally, so callers wrap this call in Modal.
            Call(row, "EditValue", Descendants(form.PropertyControl.propertyGrid).OfType<System.Windows.Forms.Design.IWindowsFormsEditorService>().Single());
        }

        static void PumpUntil(Func<bool> condition)
        {
            // Runs at most 500 rounds of Pump(20). The assertion after the loop turns a timeout
            // into a failure instead of letting the test go on with the condition unmet.
            for (int i = 0; i < 500 && !condition(); i++)
                Pump(20);
            Assert.True(condition());
        }

        /// <summary>
        /// Each row pairs a menu handler with the short type name of a control that must be
        /// somewhere inside the dialog it opens.
        /// </summary>
        [Theory]
        [InlineData("programInformationToolStripMenuItem_Click", "FormProgramInformation")]   // J46
        [InlineData("errorListToolStripMenuItem_Click", "ErrorListUserControl")]              // J47
        [InlineData("InfoToolStripMenuItem_Click", "AboutUserControl")]                       // J56
        [InlineData("BuyToolStripMenuItem_Click", "BuyUserControl")]                          // J54
        [InlineData("SequencerToolStripMenuItem_Click", "SequencerUserControl")]              // J44
        public void MenuDialogOpensAndCloses(string handler, string shown)
        {
            MainForm form = Start();
            try
            {
                bool found = false;
                // The dialog is closed inside the callback so the modal handler can return. found
                // is set there because the dialog only exists while the handler runs.
                Modal(() => Call(form, handler, form, EventArgs.Empty), dialog => { found = Has(dialog, shown); dialog.Close(); });
                Assert.True(found);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void MidiMonitorShowsMessagesThroughItsFilter()
        {
            MainForm form = Start();
            try
            {
                SoundUserControl sound = NewSound(form);
                // Drop places a module of the given type at those canvas coordinates.
                StructMIDIInSymbol midi = sound.Drop<StructMIDIInSymbol>(10, 10);
                StructMIDIMonitorSymbol monitor = sound.Drop<StructMIDIMonitorSymbol>(200, 10);
                // The MIDI input's output named M feeds the monitor, so messages injected into the
                // sound reach it.
                sound.Wire(midi.Outputs.GetOutput("M"), monitor.DefaultInput);
                // A button message to the monitor opens its window, which is kept in its
                // MonitorForm field.
                monitor.Msg(SMsg.MSG_SYMBOL, new SMsgSymbol(monitor, SMsg.BUTTON, null));
                MIDIMonitorForm window = Field<MIDIMonitorForm>(monitor, "MonitorForm");
                Assert.True(window.Visible);
                DataGridView grid = Field<DataGridView>(window, "dataGridView");
                // The test waits until the sound generator exists and is working before it sends
                // anything.
                PumpUntil(() => sound.SoundModule.SoundGenerator != null && sound.SoundModule.SoundGenerator.IsWorking);

                // Status 0x90 is Note On on channel 1 (low nibble 0), with note 60 and velocity
                // 100. The monitor's fifth column spells this out, and its first column reads 0.
                sound.MidiMessage(0x90, 60, 100);
                PumpUntil(() => grid.Rows.Count == 1);
                Assert.Equal("0", grid.Rows[0].Cells[0].Value);
                Assert.Equal("Note On | Channel = 1 | Note = 60 | Velocity = 100", grid.Rows[0].Cells[4].Value);

                // Property "Filter" in the grid: Note On unticked in the filter dialog.
                Modal(() => EditInGrid(form, monitor, "Filter"), dialog =>
                {
                    Field<CheckBox>(dialog, "checkBoxNoteOn").Checked = false;
                    Click(dialog, Field<Button>(dialog, "buttonOk"));
                });
                // With Note On filtered out, only the Note Off of this pair should add a row,
                // taking the count from 1 to 2.
                sound.MidiMessage(0x90, 62, 100);
                sound.MidiMessage(0x80, 62, 0);
                PumpUntil(() => grid.Rows.Count == 2);
                // The extra wait gives a Note On that slipped through time to appear, so the row
                // count is checked again afterwards.
                Pump(200);
                Assert.Equal(2, grid.Rows.Count);
                // The newest message sits at the top of the grid, so row 0 holds the Note Off.
                Assert.StartsWith("Note Off", (string)grid.Rows[0].Cells[4].Value);
                window.Close();
                // The filter dialog's choice is stored on the module itself.
                Assert.False(monitor.Filter.NoteOn);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void EditWaveFillsTheTableFromAFormulaAndIsUndoable()
        {
            MainForm form = Start();
            try
            {
                SoundUserControl sound = NewSound(form);
                StructWaveGeneratorSymbol wave = sound.Drop<StructWaveGeneratorSymbol>(10, 10);
                double[] sine = wave.Samples;
                // Three callbacks handle three dialogs in order: the paint dialog, whose function
                // button opens the function dialog, then the paint dialog again.
                Modal(() => wave.Msg(SMsg.MSG_SYMBOL, new SMsgSymbol(wave, SMsg.BUTTON, null)),
                    dialog => Click(dialog, Field<Button>(Page<GeneratorPaintUserControl>(dialog), "buttonFunction")),
                    function =>
                    {
                        ScriptFunctionUserControl page = Page<ScriptFunctionUserControl>(function);
                        page.textBoxFrom.Text = "0";
                        page.textBoxTo.Text = "1";
                        // Over x from 0 to 1 this formula runs from -1 to 1.
                        page.textBoxFunction.Text = "2 * x - 1";
                        Click(function, function.AcceptButton);
                    },
                    // the paint dialog again, once the function dialog has gone
                    dialog => Click(dialog, dialog.AcceptButton));
                Assert.Equal(-1, wave.Samples[0], 6);
                // Sample i is taken at x = i / length, so with 256 samples the middle one is at x
                // = 0.5 and gives 0. The last sample stays just short of x = 1.
                Assert.Equal(2.0 * (wave.Samples.Length / 2) / wave.Samples.Length - 1, wave.Samples[wave.Samples.Length / 2], 6);
                Assert.Equal("2 * x - 1", wave.FunctionParameter.Function);

                // A single undo reverts the whole dialog edit, back to the table read before it.
                sound.SoundModule.ActionManager.Undo();
                Assert.Equal(sine, wave.Samples);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void WaveDrawnInTheGridsEditorReachesTheModuleAndIsUndone()
        {
            MainForm form = Start();
            try
            {
                SoundUserControl sound = NewSound(form);
                StructWaveGeneratorSymbol wave = sound.Drop<StructWaveGeneratorSymbol>(10, 10);
                double[] sine = wave.Samples;
                Modal(() => EditInGrid(form, wave, "Wave"), dialog =>
                {
                    // a stroke along the top of the table
                    PictureBox table = Field<PictureBox>(Page<GeneratorPaintUserControl>(dialog), "pictureBoxWave");
                    // The stroke presses at the top-left corner, then drags with the left button
                    // to the right edge at y = 0, so every column of the table is painted at its
                    // top.
                    Call(table, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    Call(table, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, table.Width, 0, 0));
                    Click(dialog, dialog.AcceptButton);
                });
                // The top edge of the picture maps to 1, so the whole table becomes 1.
                Assert.All(wave.Samples, sample => Assert.Equal(1, sample));
                sound.SoundModule.ActionManager.Undo();
                Assert.Equal(sine, wave.Samples);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void RecordFolderChosenInTheGridsFolderDialogIsUndone()
        {
            MainForm form = Start();
            try
            {
                SoundUserControl sound = NewSound(form);
                StructRecordNotesSymbol record = sound.Drop<StructRecordNotesSymbol>(10, 10);
                string before = record.Folder, chosen = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                Modal(() => EditInGrid(form, record, "Folder"), dialog =>
                {
                    // the folder's node selected in the dialog's tree, then OK
                    TreeView tree = Descendants(dialog).OfType<TreeView>().Single();
                    // SelectedPath is set by reflection on the tree's runtime type, because
                    // TreeView itself has no such property.
                    tree.GetType().GetProperty("SelectedPath").SetValue(tree, chosen);
                    Click(dialog, dialog.AcceptButton);
                });
                Assert.Equal(chosen, record.Folder);
                // Undo puts back the folder the module had before the dialog.
                sound.SoundModule.ActionManager.Undo();
                Assert.Equal(before, record.Folder);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void HelpAndF1OpenTheHelpFileAndLinksReachTheBrowser()
        {
            // This temporary file receives the stub opener's output. The test counts its lines to
            // see each target that was opened.
            string opened = Path.GetTempFileName();
            // Mono's help viewer variable points at the stub, so opening help runs the stub.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", Path.Combine(Root, "stubs", "bin", "xdg-open"));
            Environment.SetEnvironmentVariable("VSYNTH_OPENED", opened);
            RunAsVSynth();
            MainForm form = Start();
            // Culture and PATH are process-wide, so they are saved here and restored in finally.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            string path = Environment.GetEnvironmentVariable("PATH");
            try
            {
                // Program.Main's culture, from InfoSettings
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Info.language);
                Call(form, "toolStripMenuItemHelp_Click", form, EventArgs.Empty);
                // F1 on the form must open the same target as the Help menu: the index page of the
                // help file under Help/en beside the startup path.
                Call(form, "OnHelpRequested", new HelpEventArgs(Point.Empty));
                PumpUntil(() => File.ReadAllLines(opened).Length == 2);
                Assert.All(File.ReadAllLines(opened), line => Assert.Equal(Path.Combine(Application.StartupPath, "Help", "en", "VSynth.chm::/index.htm"), line));

                // The link (through Global.ShowLink) and the e-mail reach the desktop's opener.
                Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "bin") + Path.PathSeparator + path);
                // The stub folder now leads PATH, so the opener for the website link and the
                // support e-mail is taken from it.
                Modal(() =>
                {
                    Call(form, "toolStripMenuItemWebsite_Click", form, EventArgs.Empty);
                    Call(form, "toolStripMenuItemEMailSupport_Click", form, EventArgs.Empty);
                });
                // Two more lines, one per handler, follow the two help lines.
                PumpUntil(() => File.ReadAllLines(opened).Length == 4);
                Assert.Contains(File.ReadAllLines(opened), line => line.StartsWith("http://www.synth-vendor.example?program="));
                Assert.Contains(File.ReadAllLines(opened), line => line.StartsWith("mailto:support@synth-vendor.example?subject="));
            }
            finally
            {
                // Process-wide state is put back before the form is closed and the output file
                // removed.
                Environment.SetEnvironmentVariable("PATH", path);
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                Close(form);
                Environment.SetEnvironmentVariable("VSYNTH_OPENED", null);
                File.Delete(opened);
            }
        }

        [Fact]
        public void DemoCountdownShowsTheTimeLeftAndWarnsNearTheEnd()
        {
            MainForm form = Start();
            try
            {
                Timer demo = Field<Timer>(form, "timerDemo");
                ToolStripStatusLabel label = Field<ToolStripStatusLabel>(form, "toolStripStatusLabelDemoTime");
                // Counts the ToolTips in the form's component container. Each warning adds one.
                Func<int> tips = () => Field<IContainer>(form, "components").Components.OfType<ToolTip>().Count();
                int before = tips();
                // This is the demo's start time, set by reflection to move the clock.
                System.Reflection.FieldInfo start = typeof(MainForm).GetField("_DemoTimeStart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                // Elapsed time is 1200 - 100.5 = 1099.5 s, which leaves 100.5 s of the 20 minutes,
                // shown as 01:40. The half second keeps the display from slipping to 01:39 while
                // the tick runs.
                start.SetValue(form, DateTime.Now - TimeSpan.FromSeconds(20 * 60 - 100.5));
                Call(form, "timerDemo_Tick", demo, EventArgs.Empty);
                Assert.Equal("Demo Time  [01:40]", label.Text);
                Assert.Equal(before + 1, tips());
                Call(form, "timerDemo_Tick", demo, EventArgs.Empty);
                // A second tick in the same range adds no tooltip, so this warning is shown only
                // once.
                Assert.Equal(before + 1, tips());

                // 5.5 s left is shown as 00:05 and brings the next warning.
                start.SetValue(form, DateTime.Now - TimeSpan.FromSeconds(20 * 60 - 5.5));
                Call(form, "timerDemo_Tick", demo, EventArgs.Empty);
                Assert.Equal("Demo Time  [00:05]", label.Text);
                Assert.Equal(before + 2, tips());
                // Time has not run out, so the form has not been told to exit.
                Assert.False(form.ApplicationExit);
            }
            finally
            {
                Close(form);
            }
        }
    }
}
