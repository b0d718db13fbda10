using System;
using BaseLib;
using Devices;

namespace VSynth.Forms
{
    /// <summary>
    /// The MIDI in page: the device to open and the auto detect option. The settings change only
    /// when Check is called with close set; the chosen device is then opened by the main window.
    /// </summary>
    public partial class MIDIInUserControl : BaseUserControl
    {
        private MidiSettings _MidiSettings;
        private MidiInSettings _MidiInSettings;

        public MIDIInUserControl(MidiSettings midiSettings)
        {
            InitializeComponent();

            Text = Properties.Resources.MidiIn;
            // GetHicon creates an unmanaged icon handle that this Icon does not own.
            // OnHandleDestroyed releases it with DestroyIcon.
            Icon = System.Drawing.Icon.FromHandle(Properties.Resources.midiinImage.GetHicon());
            HelpPage = "midiin";
            _MidiSettings = midiSettings;

            // The list is read again from the system on a copy, so devices plugged in since the
            // start are offered and the settings stay untouched until Check.
            MidiDeviceInfo current = midiSettings.MidiIn.CurrentDeviceInfo;
            _MidiInSettings = new MidiInSettings();
            _MidiInSettings.Devices.AddRange(midiSettings.MidiIn.Devices);
            _MidiInSettings.SelectedDevice = midiSettings.MidiIn.SelectedDevice;
            _MidiInSettings.MergeFromSystem();

            foreach (MidiInDeviceInfo device in _MidiInSettings.Devices)
            {
                comboBoxDevices.Items.Add(device);
            }
            int index = _MidiInSettings.Devices.FindIndex(d => d.Equal(current));
            comboBoxDevices.SelectedIndex = index >= 0 ? index : _MidiInSettings.SelectedDevice;
            checkBoxAutoDetect.Checked = midiSettings.MidiIn.DeviceAutoDetect;
        }

        private void MIDIInUserControl_Load(object sender, EventArgs e)
        {
            if (_MidiInSettings.Devices.Count == 0)
            {
                VSynthUtilities.Forms.SetLabelNoDevicesAvailable(this);
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            ApiWrapper.Window.DestroyIcon(Icon.Handle);
        }

        /// <summary>
        /// Performs no validation and always returns true. On close the device list, the chosen
        /// device and the auto detect flag are written back, and the main window opens the chosen
        /// device unless it is already open.
        /// </summary>
        public override bool Check(bool showMessage, bool close)
        {
            if (close)
            {
                MidiInSettings midiIn = _MidiSettings.MidiIn;
                midiIn.DeviceAutoDetect = checkBoxAutoDetect.Checked;
                midiIn.Devices = _MidiInSettings.Devices;
                midiIn.SelectedDevice = comboBoxDevices.SelectedIndex;
                Program.MainForm.CreateMIDIInDevice(midiIn.CurrentDeviceInfo, showMessage);
            }
            return true;
        }
    }
}
