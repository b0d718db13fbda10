/*
 * Edits a working list of audio-output device settings and applies it when the dialog closes. The
 * constructor takes the list from the shared AudioSettings, and Load fills the device combo box.
 * Selecting a device sets off a chain: the sample-rate list is rebuilt, that selection rebuilds
 * the bits-per-sample list, and then the format is checked against the device. The volume track
 * bar is bound both ways to the selected device's endpoint volume, with device notifications
 * marshalled to the UI thread. Check with close set writes the list and index back and recreates
 * the wave-out device when the effective format or device changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseLib;
using VSynth.Settings;
using Devices;
using ApiWrapper;
using static WaveFormat.Wave;
using VSynthUtilities;
using CoreAudioApi;
using Utilities;

namespace VSynth.Forms
{
    public partial class AudioOutCoreAudioUserControl : BaseUserControl
    {
        #region ### private fields ###


        /// <summary>
        /// Shared settings object; it is only written to in Check when close is true.
        /// </summary>
        AudioSettings _AudioSettings;
        int           _SelectedDeviceIndex;

        /// <summary>
        /// Working list from DeepCopy.CopyAsXml; sample-rate additions, removals and default flags
        /// go here, and Check assigns it back on close.
        /// </summary>
        List<WaveSettingsOutCoreAudioApi> _WaveDeviceInfos;

        /// <summary>
        /// Device whose OnVolumeNotification is currently subscribed; it is unsubscribed before
        /// another device replaces it.
        /// </summary>
        MMDevice _CurrentDevice;

        /// <summary>
        /// Stays false while Load runs the first selection chain, so the unsupported-settings
        /// dialog cannot pop up while the control is opening.
        /// </summary>
        bool ShowAskAgainForm;
        #endregion

        #region ### construction ###
        public AudioOutCoreAudioUserControl(AudioSettings audioSettings)
            : base()
        {
            InitializeComponent();

            Text               = Properties.Resources.Speaker;
            // The icon comes from GetHicon, so its handle is released with DestroyIcon in
            // OnHandleDestroyed.
            Icon               = Icon.FromHandle( Properties.Resources.soundImage.GetHicon() );
            HelpPage           = "waveout";
            _AudioSettings     = audioSettings;

            _WaveDeviceInfos = DeepCopy.CopyAsXml<List<WaveSettingsOutCoreAudioApi>>( _AudioSettings.AudioOut.WaveDeviceInfos );

            _SelectedDeviceIndex = _AudioSettings.AudioOut.SelectedDeviceIndex;
            
            
        }

        private void AudioOutCoreAudioUserControl_Load( object sender, EventArgs e )
        {
            // With no devices, only the no-devices label is set; no selection handler runs, so
            // _CurrentDevice stays null.
            if ( _WaveDeviceInfos.Count == 0 )
            {
                VSynthUtilities.Forms.SetLabelNoDevicesAvailable( this );
            }
            else
            {
                FillComboBoxDevices();
            }
            // From here on, later changes that make the format unsupported may show the dialog.
            ShowAskAgainForm = true;
        }

        protected override void OnHandleDestroyed( EventArgs e )
        {
            base.OnHandleDestroyed( e );

            Window.DestroyIcon( this.Icon.Handle );
        }
        #endregion


        #region ### private methods ###
        WaveSettingsOutCoreAudioApi GetCurrentDeviceInfo()
        {
            return comboBoxDevices.SelectedItem as WaveSettingsOutCoreAudioApi;
        }
        #endregion

        #region ### UI methods ####
        private void FillComboBoxDevices()
        {
            comboBoxDevices.Items.Clear();

            foreach ( WaveSettingsOut info in _WaveDeviceInfos )
            {
                comboBoxDevices.Items.Add( info );
            }

            // Setting the index raises SelectedIndexChanged, which fills every other control; the
            // stored index must be inside the list or ComboBox throws ArgumentOutOfRangeException.
            comboBoxDevices.SelectedIndex = _SelectedDeviceIndex;
        }

        /// <summary>
        /// Rebuilds everything for the selected device; also called directly after adding or
        /// removing a sample rate to refresh the lists.
        /// </summary>
        void comboBoxDevices_SelectedIndexChanged( object sender, EventArgs e )
        {
            var wasso = GetCurrentDeviceInfo();
            
            comboBoxSampleRate.Items.Clear();

            List<WaveSetting> sortedBySampleRate = wasso.SortBySampleRate();
            for ( int i = 0; i < sortedBySampleRate.Count; i++ )
            {
                comboBoxSampleRate.Items.Add( sortedBySampleRate[i].SampleRate );
            }
            // Selecting the stored rate raises the sample-rate handler, which fills bits per
            // sample and runs the compatibility check.
            comboBoxSampleRate.SelectedItem = wasso.CurrentWaveSetting.SampleRate;

            trackBarVolume.Enabled  = wasso.SupportVolume;
            labelVolume.Enabled     = trackBarVolume.Enabled;
            labelVolumePercent.Enabled = trackBarVolume.Enabled;

            // Without removing the old handler, volume changes on the previously selected device
            // would keep moving this track bar.
            if ( _CurrentDevice != null ) 
            {
                _CurrentDevice.AudioEndpointVolume.OnVolumeNotification -= new AudioEndpointVolumeNotificationDelegate( AudioEndpointVolume_OnVolumeNotification );
            }
            
            _CurrentDevice = wasso.GetDevice();
            
            _CurrentDevice.AudioEndpointVolume.OnVolumeNotification += new AudioEndpointVolumeNotificationDelegate( AudioEndpointVolume_OnVolumeNotification );

            SetVolume( _CurrentDevice.AudioEndpointVolume.MasterVolumeLevelScalar );

            textBoxLatency.Text = wasso.GetDefaultLatency().ToString();
           
        }

        void checkBoxDefaultSettings_CheckedChanged( object sender, EventArgs e )
        {
            WaveSettingsOut wasso    = GetCurrentDeviceInfo();
            wasso.UseDefaultSettings = checkBoxDefaultSettings.Checked;
            
            panelSettings.Enabled = !checkBoxDefaultSettings.Checked;

            CheckAndShowCompatibleDevice();
        }

        /// <summary>
        /// Makes the chosen rate the device's current setting and rebuilds the bits-per-sample
        /// choices for it.
        /// </summary>
        void comboBoxSampleRate_SelectedIndexChanged( object sender, EventArgs e )
        {
            WaveSettingsOut waso       = GetCurrentDeviceInfo();
            int selectedSampleRate = (int)comboBoxSampleRate.SelectedItem;

            // The selected item came from this same list, so a match is expected.
            WaveSetting waseSampleRate = waso.WaveSettingList.Find( p => selectedSampleRate == p.SampleRate );
            waso.CurrentWaveSetting = waseSampleRate;

            bool isDefaultSampleRate        = waso.DefaultWaveFormat.nSamplesPerSec == selectedSampleRate;
            // The device's default rate cannot be deleted, and nothing can be deleted when nothing
            // is selected.
            buttonDeleteSampleRate.Enabled      = comboBoxSampleRate.SelectedIndex != -1 && !isDefaultSampleRate;

            var supportedBitsPerSample    = waso.SupportedBitsPerSample( selectedSampleRate, true );

            comboBoxBitsPerSample.Items.Clear();
            foreach ( var bps in supportedBitsPerSample )
            {
                comboBoxBitsPerSample.Items.Add( bps );
            }
            
            // A stored BitsPerSample of 0 picks the last supported entry, e.g. supported [16, 24,
            // 32] gives 32; this needs the supported list to be non-empty.
            comboBoxBitsPerSample.SelectedItem = ( waseSampleRate.BitsPerSample == 0 ) ? supportedBitsPerSample[supportedBitsPerSample.Count - 1] : waseSampleRate.BitsPerSample;

            // Setting Checked raises CheckedChanged only when the value actually changes.
            checkBoxDefaultSettings.Checked = waso.UseDefaultSettings;

            CheckAndShowCompatibleDevice();
        }

        /// <summary>
        /// Receives the value typed into the pop-up; the pop-up is closed before the value is
        /// checked, so a rejected value must be entered again.
        /// </summary>
        void InputValueForm_Apply( InputValueForm inputValueForm )
        {
            try
            {
                int sampleRateVal = int.Parse( inputValueForm.textBoxValue.Text );
                inputValueForm.Close();

                if ( WaveSettings.IsValidSampleRate( sampleRateVal ) )
                {
                    WaveSettingsOut waso    = GetCurrentDeviceInfo();

                    bool sampleRateExist = waso.WaveSettingList.Exists( p => sampleRateVal == p.SampleRate );
                    if ( !sampleRateExist )
                    {
                        // The new rate takes the bits per sample currently selected and becomes
                        // the current setting, so the rebuild below selects it.
                        WaveSetting wase    = waso.AddSampleRate( sampleRateVal, (short)comboBoxBitsPerSample.SelectedItem );
                        waso.CurrentWaveSetting = wase;

                        comboBoxDevices_SelectedIndexChanged( this, EventArgs.Empty );
                    }
                    else
                    {
                        MessageBox.Show( this, "SampleRate '" + sampleRateVal.ToString() + "' already exist!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
                    }
                }
                else
                {
                    MessageBox.Show( this, "Please insert a SampleRate between '" + 22050.ToString() + " - " + 192000.ToString() + "'!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }
            catch ( Exception )
            {
                MessageBox.Show( this, "'" + inputValueForm.textBoxValue.Text + "' is not a valid Sample Rate!\nInput range between 10000-200000.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        void buttonAddSampleRate_Click( object sender, EventArgs e )
        {
            var newValueForm            = new InputValueForm();
            // Pre-filled with the current rate and placed just below the add button; Show is
            // non-modal, so the result arrives later through OnApply.
            newValueForm.textBoxValue.Text  = comboBoxSampleRate.SelectedItem.ToString();
            newValueForm.BackColor      = SystemColors.ControlDark;
            newValueForm.Location       = buttonAddSampleRate.PointToScreen( new Point( 0, buttonAddSampleRate.Height ) );

            newValueForm.OnApply        += InputValueForm_Apply;

            newValueForm.Show(this);
        }

        void buttonDeleteSampleRate_Click( object sender, EventArgs e )
        {
            WaveSettingsOut waso    = GetCurrentDeviceInfo();

            // After removal, the rebuild selects whatever wasso.CurrentWaveSetting then holds.
            waso.RemoveSampleRate( waso.CurrentWaveSetting.SampleRate );

            comboBoxDevices_SelectedIndexChanged( null, EventArgs.Empty );
        }

        void comboBoxBitsPerSample_SelectedIndexChanged( object sender, EventArgs e )
        {
            WaveSettingsOut waso       = GetCurrentDeviceInfo();
            // Changes the current setting object directly; nothing else is refreshed.
            waso.CurrentWaveSetting.BitsPerSample = (short)comboBoxBitsPerSample.SelectedItem;
        }

        #region volume functions
        /// <summary>
        /// Converts a 0..1 scalar to a percent by truncation, e.g. 0.756 gives 75, and clamps it to
        /// 0..100.
        /// </summary>
        void SetVolume( float v )
        {
            int volumePercent = (int)( v * 100 );
            if ( volumePercent > 100 )
            {
                volumePercent = 100;
            }
            else if ( volumePercent < 0 ) 
            {
                volumePercent = 0;
            }
            // The handler is detached while Value is set, so a change coming from the device is
            // not written back to the device.
            trackBarVolume.ValueChanged -= new EventHandler( trackBarVolume_ValueChanged );
            trackBarVolume.Value         = volumePercent;
            trackBarVolume.ValueChanged += new EventHandler( trackBarVolume_ValueChanged );
            labelVolumePercent.Text      = volumePercent.ToString() + "%";
        }

        void Invoke_AudioEndpointVolume_OnVolumeNotification( AudioVolumeNotificationData data )
        {
            SetVolume( data.MasterVolume );
        }

        /// <summary>
        /// Notifications can arrive off the UI thread; Invoke marshals them, and the
        /// IsHandleCreated check skips them when there is no window handle to invoke on.
        /// </summary>
        void AudioEndpointVolume_OnVolumeNotification( AudioVolumeNotificationData data )
        {
            if ( IsHandleCreated )
            {
                this.Invoke( new AudioEndpointVolumeNotificationDelegate( Invoke_AudioEndpointVolume_OnVolumeNotification ), new object[] { data } );
            }
        }

        void trackBarVolume_ValueChanged( object sender, EventArgs e )
        {
            // Track bar 0..100 to scalar, e.g. 40 gives 0.4f.
            _CurrentDevice.AudioEndpointVolume.MasterVolumeLevelScalar = trackBarVolume.Value / 100f;
        }
        #endregion
        #endregion

        #region  ####################### override ############################
        void CheckAndShowCompatibleDevice()
        {
            string msg = "";

            WaveSettingsOut waso    = GetCurrentDeviceInfo();
            
            // Using the defaults counts as compatible whatever the selected format is.
            bool isCompatibleDevice = waso.IsFormatSupported( waso.SelectedWaveFormat() ) || checkBoxDefaultSettings.Checked;

            if ( isCompatibleDevice )
            {
                msg                     = "Default Sample Rate: " + waso.DefaultWaveFormat.nSamplesPerSec;
                msg                    += "\nDefault Bits per Sample: " + waso.DefaultWaveFormat.wBitsPerSample;

                labelState.ForeColor    = SystemColors.ControlText;
                pictureBoxWarning.Visible   = false;
                buttonSetDefault.Visible  = false;
            }
            else
            {
                msg                     = "Only use this Setting if you want to Record the Sound.\nOptimal Device Sample Rate is: \"" + waso.DefaultWaveFormat.nSamplesPerSec + "\"!\n(VSynth make a conversion to support the selected Device.)";
                pictureBoxWarning.Visible   = true;
                buttonSetDefault.Visible  = true;
                labelState.ForeColor    = Color.DarkRed;
                pictureBoxWarning.Image     = SystemIcons.Warning.ToBitmap();
                pictureBoxWarning.Width     = pictureBoxWarning.Image.Width;
                pictureBoxWarning.Height    = pictureBoxWarning.Image.Height;

                // AppSettings.ShowMessageNotSupportedDevice is passed by ref, so the form can
                // update it when the user opts out.
                if ( ShowAskAgainForm && Program.MainForm.AppSettings.ShowMessageNotSupportedDevice )
                {
                    AskAgainForm askAgainForm           = new AskAgainForm( msg, "Unsupported Settings", true, MessageBoxIcon.Exclamation );
                    AskAgainForm.ShowDialog( askAgainForm, this, ref Program.MainForm.AppSettings.ShowMessageNotSupportedDevice );
                }
            }

            labelState.Text = msg;
        }

        void buttonSetDefault_Click( object sender, EventArgs e )
        {
            WaveSettingsOut waso    = GetCurrentDeviceInfo();

            // Setting the rate first rebuilds the bits list for that rate, so the default bits
            // value can then be found in it.
            comboBoxSampleRate.SelectedItem     = waso.DefaultWaveFormat.nSamplesPerSec;
            comboBoxBitsPerSample.SelectedItem  = waso.DefaultWaveFormat.wBitsPerSample;
        }

        /// <summary>
        /// Only a closing call applies changes; the same selection chain rules mean the selected
        /// device info holds everything that was edited.
        /// </summary>
        public override bool Check( bool showMessage, bool close )
        {
            if (close)
            {
                var selectedDevice = GetCurrentDeviceInfo();

                if (selectedDevice != null)
                {
                    // Read before the list and index are replaced; the comparison below uses this
                    // value.
                    var currentDevice = _AudioSettings.AudioOut.CurrentWaveDeviceInfo;

                    _AudioSettings.AudioOut.WaveDeviceInfos     = _WaveDeviceInfos;
                    _AudioSettings.AudioOut.SelectedDeviceIndex = comboBoxDevices.SelectedIndex;

                    WAVEFORMATEX newWaveFormat = selectedDevice.UseDefaultSettings ? selectedDevice.DefaultWaveFormat : selectedDevice.SelectedWaveFormat();

                    // Each side uses its effective format: the default format when
                    // UseDefaultSettings is set, otherwise the selected one.
                    bool equal = currentDevice != null && newWaveFormat.Equals( currentDevice.UseDefaultSettings ? currentDevice.DefaultWaveFormat : currentDevice.SelectedWaveFormat() );

                    // When there is no previous device, equal is already false, so currentDevice
                    // is never dereferenced here.
                    equal = equal && selectedDevice.DeviceId == currentDevice.DeviceId;

                    if ( !equal )
                    {
                        Program.MainForm.CreateWaveOutDevice( selectedDevice );
                    } 
                }
            }
            // Returns true in every case, so closing is never blocked.
            return true;
        }
        #endregion


    }
}
