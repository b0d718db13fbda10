/*
 * xUnit tests that drive the VSynth main program in-process through the reflection helpers of
 * AppHost. They cover reading and checking InfoSettings, the scan for a running copy, MainForm's
 * Load work, the settings dialogs, saving and reading back settings, the registration dialog and
 * the error list. Each dialog test runs a modal window through Modal with step lambdas that fill
 * controls found by private field name and post the accept click. Every test that starts a form
 * closes it in a finally block, because Program's static fields, environment variables and the
 * settings folder stay shared between tests.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VSynth.ErrorHandling;
using VSynth.Forms;
using VSynth.Settings;
using Xunit;
using static VSynth.Tests.App.AppHost;

namespace VSynth.Tests.App
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, never in parallel, which these tests
    /// need because they share Program's static fields, process priority and the settings files.
    /// </summary>
    [Collection("WinForms")]
    public class AppTests
    {
        [Fact]
        public void ProgramReadsInfoSettingsAndChecksThem()
        {
            // The stored values are chosen so that each assertion below shows ReadInfoSettings
            // changing them: the language comes back as "en-US", starts goes from 4 to 6 and
            // start_one_instance from false to true.
            InfoSettings stored = new InfoSettings { language = "de-DE", start_one_instance = false };
            stored.starts = 4;
            new BaseLib.Settings.Settings().Write(stored);

            InfoSettings info = ReadInfoSettings();
            Assert.Equal("en-US", info.language);
            Assert.Equal(6, info.starts);
            Assert.False(info.Reg);
            Assert.True(info.start_one_instance);
            Assert.EndsWith(Resource("Demo"), info.VersionText);
        }

        [Fact]
        public void SingleInstanceScanOutlivesProcessesThatEnd()
        {
            // Program.Main's scan for a running copy while other processes start and end.
            bool stop = false;
            // Keeps short-lived processes starting and ending while the scan runs, so the scan
            // meets processes that vanish between listing and inspection. The test passes when no
            // exception escapes within the 200 ms. It needs the Unix command "true" on PATH.
            System.Threading.Thread others = new System.Threading.Thread(() =>
            {
                while (!stop)
                    using (Process other = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false }))
                        other.WaitForExit();
            });
            others.Start();
            try
            {
                for (DateTime end = DateTime.Now.AddMilliseconds(200); DateTime.Now < end; )
                    ProgramCommunication.FindVSynthMainWindow();
            }
            finally
            {
                // Setting stop and then joining ensures the process loop ends before the next test
                // starts.
                stop = true;
                others.Join();
            }
        }

        [Fact]
        public void MainFormLoadsUpToTheCheck()
        {
            // Start deletes the stored settings first, so every value checked here comes from the
            // defaults that Load fills in for the present devices.
            MainForm form = Start();
            try
            {
                AppSettings settings = form.AppSettings;
                Assert.NotEqual(0, settings.Audio.AudioOut.CurrentWaveDeviceInfo.DefaultWaveFormat.nSamplesPerSec);
                Assert.NotNull(settings.Audio.AudioIn.CurrentWaveDeviceInfo);
                Assert.NotNull(settings.Midi.MidiIn.CurrentDeviceInfo);
                Assert.True(settings.Midi.MidiOut.RoutingList.ContainsKey(Devices.MidiOutSettings.DefaultRouteName));
                Assert.NotNull(form.WorkspaceControl.FileUserControl.FileSettings);
                // AfterLoad did not run: the window stays untitled, without sound thread.
                Pump(300);
                Assert.NotEqual(Info.VersionText, form.Text);
                Assert.False(form.SoundsWorkerThread.Started);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void SettingsPagesApplyTheirValues()
        {
            MainForm form = Start();
            try
            {
                Devices.WaveOutDevice waveOut = null;
                // Captures the device that the dialog hands to the worker thread, so the test can
                // check the settings object it was given.
                form.SoundsWorkerThread.EventChangeWaveOutDevice = d => waveOut = d;
                Modal(() => form.toolStripSplitButtonAudioOut_Click(form, EventArgs.Empty), dialog =>
                {
                    AudioOutCoreAudioUserControl page = Page<AudioOutCoreAudioUserControl>(dialog);
                    // SelectedItem selects only an item that Equals the value. The boxed int 44100
                    // here and the short 24 below must therefore match the item types in each
                    // combo box: an int 24 would not equal a short 24, and nothing would be
                    // selected.
                    Field<ComboBox>(page, "comboBoxSampleRate").SelectedItem = 44100;
                    Field<CheckBox>(page, "checkBoxDefaultSettings").Checked = false;
                    Field<ComboBox>(page, "comboBoxBitsPerSample").SelectedItem = (short)24;
                    Click(dialog, dialog.AcceptButton);
                });
                // Assert.Same checks identity: the device must hold the very object stored in
                // AppSettings, not a copy.
                Assert.Same(form.AppSettings.Audio.AudioOut.CurrentWaveDeviceInfo, waveOut.WaveSettingsOut);
                Assert.False(waveOut.WaveSettingsOut.UseDefaultSettings);
                Assert.Equal(44100, waveOut.WaveSettingsOut.SelectedWaveFormat().nSamplesPerSec);
                Assert.Equal(24, waveOut.WaveSettingsOut.SelectedWaveFormat().wBitsPerSample);

                // No capture device chosen yet: the page opens the one picked.
                form.AppSettings.Audio.AudioIn.SelectedDeviceIndex = -1;
                Modal(() => Call(form, "toolStripSplitButtonAudioIn_ButtonClick", form, EventArgs.Empty), dialog =>
                {
                    Field<ComboBox>(Page<AudioInCoreAudioUserControl>(dialog), "comboBoxDevices").SelectedIndex = 0;
                    Click(dialog, dialog.AcceptButton);
                });
                // Reads the worker's private device field. The cast inside Field throws if the
                // worker holds a device of another type.
                Devices.WaveInDeviceCoreAudioApi waveIn = Field<Devices.WaveInDeviceCoreAudioApi>(form.SoundsWorkerThread, "_WaveInDevice");
                Assert.Same(form.AppSettings.Audio.AudioIn.CurrentWaveDeviceInfo, waveIn.WaveSettingsIn);

                Modal(() => Call(form, "toolStripSplitButtonMidiIn_Click", form, EventArgs.Empty), dialog =>
                {
                    MIDIInUserControl page = Page<MIDIInUserControl>(dialog);
                    Field<CheckBox>(page, "checkBoxAutoDetect").Checked = false;
                    Field<ComboBox>(page, "comboBoxDevices").SelectedIndex = 0;
                    Click(dialog, dialog.AcceptButton);
                });
                Assert.False(form.AppSettings.Midi.MidiIn.DeviceAutoDetect);
                // Uses the device info's own Equal method, not object equality, to compare the
                // opened device with the stored choice.
                Assert.True(form.MidiInDevice.MidiDeviceInfo.Equal(form.AppSettings.Midi.MidiIn.CurrentDeviceInfo));

                // The status bar's MIDI Out button opens the routes page.
                Modal(() => Call(form, "toolStripDropDownButtonMidiOut_Click", form, EventArgs.Empty), dialog =>
                {
                    MIDIOutUserControl page = Page<MIDIOutUserControl>(dialog);
                    Field<Button>(page, "buttonAdd").PerformClick();
                    // A second row of the same name: the last one is kept.
                    Field<Button>(page, "buttonAdd").PerformClick();
                    ((MIDIOutDeviceUserControl)page.panelContent.Controls[2]).textBox.Text = "Out 1";
                    Click(dialog, dialog.AcceptButton);
                });
                // Assert.Equal compares the two sequences in order, so the default route must come
                // first in the routing list.
                Assert.Equal(new[] { Devices.MidiOutSettings.DefaultRouteName, "Out 1" }, form.AppSettings.Midi.MidiOut.RoutingList.Keys);
                Assert.True(form.AppSettings.Midi.MidiOut.RoutingList["Out 1"].Enabled);

                Modal(() => Call(form, "OptionsDefaultToolStripMenuItem_Click", form, EventArgs.Empty), dialog =>
                {
                    DefaultUserControl page = Page<DefaultUserControl>(dialog);
                    // The single-instance option is expected to be disabled here, after Start's
                    // read of InfoSettings forced start_one_instance to true.
                    Assert.False(Field<CheckBox>(page, "checkBoxStartOneInstance").Enabled);
                    Field<CheckBox>(page, "checkBoxShowAlwaysOnTop").Checked = true;
                    Field<ComboBox>(page, "comboBoxPriority").SelectedIndex = 0;
                    Field<CheckBox>(page, "checkBoxRestoreLastSounds").Checked = false;
                    Click(dialog, dialog.AcceptButton);
                });
                Assert.True(form.TopMost);
                // The test expects priority index 0 to give Normal priority. Close also sets
                // Normal, so this check has to happen while the form is open.
                Assert.Equal(ProcessPriorityClass.Normal, Process.GetCurrentProcess().PriorityClass);
                Assert.False(form.AppSettings.RestoreLastSounds);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void SettingsAreWrittenAndReadBack()
        {
            // Only the explicit SaveSettings call below writes settings: Close releases the form
            // without saving.
            MainForm first = Start();
            first.AppSettings.Audio.AudioOut.Volume = 0.5;
            first.AppSettings.Midi.MidiIn.DeviceAutoDetect = false;
            first.AppSettings.ShowOnTop = true;
            first.Bounds = new Rectangle(30, 40, 700, 500);
            Call(first, "SaveSettings");
            Close(first);

            // fresh: false keeps the files written by the first form, so the second Load reads
            // them back.
            MainForm second = Start(fresh: false);
            try
            {
                // The starts counter is expected to read 1 after this second start from freshly
                // deleted settings.
                Assert.Equal(1, Info.starts);
                Assert.Equal(0.5, second.AppSettings.Audio.AudioOut.Volume);
                Assert.False(second.AppSettings.Midi.MidiIn.DeviceAutoDetect);
                Assert.Equal(new Rectangle(30, 40, 700, 500), second.Bounds);
                Assert.True(second.TopMost);
            }
            finally
            {
                Close(second);
            }
        }

        [Fact]
        public void RegistrationDialogRefusesAWrongKeyAndTheCopyStaysADemo()
        {
            MainForm form = Start();
            try
            {
                // The demo state AfterLoad gives an unregistered copy.
                System.Windows.Forms.Timer demo = Field<System.Windows.Forms.Timer>(form, "timerDemo");
                // AfterLoad never runs under Start, so the test switches the demo timer on by hand
                // to set up the unregistered state.
                demo.Enabled = true;
                string title = form.Text, message = null;
                DialogResult result = DialogResult.None;
                // Three windows are answered in turn: the key dialog (filled and accepted), then
                // the message box it opens (its text read, then closed), then the key dialog
                // again, closed without accepting. That last close is why the result is Cancel.
                Modal(() => result = form.ShowRegistrationDialog(),
                    dialog =>
                    {
                        _RUnitTest.EnterKeyUserControl page = Page<_RUnitTest.EnterKeyUserControl>(dialog);
                        page.textBoxName.Text = "Tester";
                        Field<TextBox>(page, "textBoxRegistrationKey").Text = "0123-4567-89ab-cdef";
                        Click(dialog, dialog.AcceptButton);
                    },
                    box => { message = Field<string>(box, "msgbox_text"); box.Close(); },
                    dialog => dialog.Close());

                // A refused key must leave everything as it was: the error text was shown, no
                // registration flag or key was stored, and the title, the demo suffix and the demo
                // timer are unchanged.
                Assert.Equal(Resource("ErrorRegistered"), message);
                Assert.Equal(DialogResult.Cancel, result);
                Assert.False(Info.Reg);
                Assert.Empty(Info.info.Data.key);
                Assert.Equal(title, form.Text);
                Assert.EndsWith(Resource("Demo"), Info.VersionText);
                Assert.True(demo.Enabled);
                // Runs one tick directly instead of waiting for the timer, then checks the prefix
                // written to the status label.
                Call(form, "timerDemo_Tick", demo, EventArgs.Empty);
                Assert.StartsWith("Demo Time  [19:", Field<ToolStripStatusLabel>(form, "toolStripStatusLabelDemoTime").Text);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ErrorListShowsRecordedErrors()
        {
            MainForm form = Start();
            try
            {
                string shown = null, report = null;
                object[] listed = null;
                // AddMessage is static on Program, so Call is given the Program type. It shows a
                // FormMessage modally, whose text the single step reads before closing it.
                Modal(() => Call(Program, "AddMessage", "Open Wave Out Device", new InvalidOperationException("device busy"), true),
                    box => { shown = ((FormMessage)box).labelText.Text; box.Close(); });
                // The Send click is posted, so the details window it opens arrives as the next
                // step. The third step then closes the list dialog.
                Modal(() => Call(form, "errorListToolStripMenuItem_Click", form, EventArgs.Empty),
                    dialog =>
                    {
                        ErrorListUserControl page = Page<ErrorListUserControl>(dialog);
                        listed = Field<ListBox>(page, "listBox").Items.Cast<object>().ToArray();
                        Click(dialog, Field<Button>(page, "buttonSend"));
                    },
                    details => { report = Field<TextBox>(details, "textBoxMessage").Text; details.Close(); },
                    dialog => dialog.Close());

                Assert.Contains("device busy", shown);
                Assert.Equal("Open Wave Out Device", listed[0].ToString());
                // Exception.ToString begins with the type's full name, a colon and the message, so
                // the report is expected to contain that line.
                Assert.Contains("System.InvalidOperationException: device busy", report);
            }
            finally
            {
                // The recorded errors live in a static list on Program that outlives the form, so
                // it is cleared here so that later tests start without this entry.
                Field<System.Collections.IList>(Program, "ListErrorMessages").Clear();
                Close(form);
            }
        }
    }
}
