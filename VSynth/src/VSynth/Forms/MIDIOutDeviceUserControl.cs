using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Devices;

namespace VSynth.Forms
{
    /// <summary>
    /// One route row of MIDIOutUserControl: the enable box, the route name and the device. The
    /// row is selected when it or one of its controls gets the focus.
    /// </summary>
    public partial class MIDIOutDeviceUserControl : UserControl
    {
        private MIDIOutUserControl _Owner;
        private bool _Selected;

        /// <summary>
        /// The device box lists the devices of the owner's MMDevices. A route device that is not
        /// present now is listed too, so the route keeps it.
        /// </summary>
        public MIDIOutDeviceUserControl(MIDIOutUserControl owner, string routeName, MidiOutDeviceInfo deviceInfo)
        {
            InitializeComponent();
            _Owner = owner;
            textBox.Text = routeName;

            if (owner.MMDevices != null)
            {
                foreach (KeyValuePair<uint, MidiBase.MidiOut.MIDIOUTCAPS> device in owner.MMDevices)
                {
                    MidiOutDeviceInfo item = new MidiOutDeviceInfo(device.Key, device.Value);
                    comboBox.Items.Add(item);
                    if (item.Equal(deviceInfo))
                    {
                        comboBox.SelectedItem = item;
                    }
                }
            }
            if (deviceInfo != null)
            {
                if (comboBox.SelectedItem == null)
                {
                    comboBox.SelectedIndex = comboBox.Items.Add(deviceInfo);
                }
                checkBox.Checked = deviceInfo.Enabled;
            }
            else if (comboBox.Items.Count > 0)
            {
                // A new route takes the first device and is enabled.
                comboBox.SelectedIndex = 0;
                checkBox.Checked = true;
            }
        }

        public bool Selected
        {
            get { return _Selected; }
            set
            {
                if (_Selected == value)
                {
                    return;
                }
                _Selected = value;
                BackColor = _Selected ? SystemColors.Highlight : SystemColors.Control;
                _Owner.DeviceSelected(this, _Selected);
            }
        }

        private void MIDIOutDeviceUserControl_Enter(object sender, EventArgs e)
        {
            Selected = true;
        }

        private void MIDIOutDeviceUserControl_Click(object sender, EventArgs e)
        {
            Focus();
            Selected = true;
        }
    }
}
