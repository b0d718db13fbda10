namespace VSynth.Forms
{
    partial class AudioOutCoreAudioUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.comboBoxDevices = new System.Windows.Forms.ComboBox();
            this.labelDevice = new System.Windows.Forms.Label();
            this.trackBarVolume = new System.Windows.Forms.TrackBar();
            this.labelVolume = new System.Windows.Forms.Label();
            this.panelProperties = new System.Windows.Forms.Panel();
            this.buttonSetDefault = new System.Windows.Forms.Button();
            this.labelState = new System.Windows.Forms.Label();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.comboBoxBitsPerSample = new System.Windows.Forms.ComboBox();
            this.textBoxLatency = new System.Windows.Forms.TextBox();
            this.labelLatency = new System.Windows.Forms.Label();
            this.labelVolumePercent = new System.Windows.Forms.Label();
            this.buttonDeleteSampleRate = new System.Windows.Forms.Button();
            this.buttonAddSampleRate = new System.Windows.Forms.Button();
            this.labelBitsPerSample = new System.Windows.Forms.Label();
            this.comboBoxSampleRate = new System.Windows.Forms.ComboBox();
            this.labelSampleRate = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelDevices = new System.Windows.Forms.Panel();
            this.checkBoxDefaultSettings = new System.Windows.Forms.CheckBox();
            this.panelSettings = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).BeginInit();
            this.panelProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
            this.panelDevices.SuspendLayout();
            this.panelSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxDevices
            // 
            this.comboBoxDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDevices.FormattingEnabled = true;
            this.comboBoxDevices.Location = new System.Drawing.Point(53, 4);
            this.comboBoxDevices.Name = "comboBoxDevices";
            this.comboBoxDevices.Size = new System.Drawing.Size(319, 21);
            this.comboBoxDevices.TabIndex = 8;
            this.comboBoxDevices.SelectedIndexChanged += new System.EventHandler(this.comboBoxDevices_SelectedIndexChanged);
            // 
            // labelDevice
            // 
            this.labelDevice.AutoSize = true;
            this.labelDevice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelDevice.Location = new System.Drawing.Point(4, 8);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(44, 13);
            this.labelDevice.TabIndex = 9;
            this.labelDevice.Text = "Device:";
            // 
            // trackBarVolume
            // 
            this.trackBarVolume.Location = new System.Drawing.Point(81, 2);
            this.trackBarVolume.Maximum = 100;
            this.trackBarVolume.Name = "trackBarVolume";
            this.trackBarVolume.Size = new System.Drawing.Size(169, 45);
            this.trackBarVolume.TabIndex = 17;
            this.trackBarVolume.TickFrequency = 10;
            this.trackBarVolume.TickStyle = System.Windows.Forms.TickStyle.Both;
            // 
            // labelVolume
            // 
            this.labelVolume.AutoSize = true;
            this.labelVolume.Location = new System.Drawing.Point(3, 15);
            this.labelVolume.Name = "labelVolume";
            this.labelVolume.Size = new System.Drawing.Size(45, 13);
            this.labelVolume.TabIndex = 18;
            this.labelVolume.Text = "Volume:";
            // 
            // panelProperties
            // 
            this.panelProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelProperties.Controls.Add(this.panelSettings);
            this.panelProperties.Controls.Add(this.checkBoxDefaultSettings);
            this.panelProperties.Controls.Add(this.buttonSetDefault);
            this.panelProperties.Controls.Add(this.labelState);
            this.panelProperties.Controls.Add(this.pictureBoxWarning);
            this.panelProperties.Controls.Add(this.textBoxLatency);
            this.panelProperties.Controls.Add(this.labelLatency);
            this.panelProperties.Controls.Add(this.labelVolumePercent);
            this.panelProperties.Controls.Add(this.labelVolume);
            this.panelProperties.Controls.Add(this.trackBarVolume);
            this.panelProperties.Location = new System.Drawing.Point(2, 30);
            this.panelProperties.Margin = new System.Windows.Forms.Padding(2);
            this.panelProperties.Name = "panelProperties";
            this.panelProperties.Size = new System.Drawing.Size(370, 205);
            this.panelProperties.TabIndex = 19;
            // 
            // buttonSetDefault
            // 
            this.buttonSetDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetDefault.Location = new System.Drawing.Point(245, 48);
            this.buttonSetDefault.Name = "buttonSetDefault";
            this.buttonSetDefault.Size = new System.Drawing.Size(119, 23);
            this.buttonSetDefault.TabIndex = 49;
            this.buttonSetDefault.Text = "Set Default Settings";
            this.buttonSetDefault.UseVisualStyleBackColor = true;
            this.buttonSetDefault.Click += new System.EventHandler(this.buttonSetDefault_Click);
            // 
            // labelState
            // 
            this.labelState.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelState.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelState.Location = new System.Drawing.Point(46, 161);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(318, 39);
            this.labelState.TabIndex = 48;
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.Location = new System.Drawing.Point(5, 161);
            this.pictureBoxWarning.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(24, 26);
            this.pictureBoxWarning.TabIndex = 43;
            this.pictureBoxWarning.TabStop = false;
            // 
            // comboBoxBitsPerSample
            // 
            this.comboBoxBitsPerSample.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBitsPerSample.FormattingEnabled = true;
            this.comboBoxBitsPerSample.Location = new System.Drawing.Point(89, 30);
            this.comboBoxBitsPerSample.Name = "comboBoxBitsPerSample";
            this.comboBoxBitsPerSample.Size = new System.Drawing.Size(54, 21);
            this.comboBoxBitsPerSample.TabIndex = 45;
            this.comboBoxBitsPerSample.SelectedIndexChanged += new System.EventHandler(this.comboBoxBitsPerSample_SelectedIndexChanged);
            // 
            // textBoxLatency
            // 
            this.textBoxLatency.Location = new System.Drawing.Point(89, 131);
            this.textBoxLatency.Name = "textBoxLatency";
            this.textBoxLatency.ReadOnly = true;
            this.textBoxLatency.Size = new System.Drawing.Size(54, 20);
            this.textBoxLatency.TabIndex = 41;
            // 
            // labelLatency
            // 
            this.labelLatency.AutoSize = true;
            this.labelLatency.Location = new System.Drawing.Point(3, 134);
            this.labelLatency.Name = "labelLatency";
            this.labelLatency.Size = new System.Drawing.Size(73, 13);
            this.labelLatency.TabIndex = 40;
            this.labelLatency.Text = "Latency (ms.):";
            // 
            // labelVolumePercent
            // 
            this.labelVolumePercent.AutoSize = true;
            this.labelVolumePercent.Location = new System.Drawing.Point(254, 15);
            this.labelVolumePercent.Name = "labelVolumePercent";
            this.labelVolumePercent.Size = new System.Drawing.Size(21, 13);
            this.labelVolumePercent.TabIndex = 39;
            this.labelVolumePercent.Text = "0%";
            // 
            // buttonDeleteSampleRate
            // 
            this.buttonDeleteSampleRate.Enabled = false;
            this.buttonDeleteSampleRate.Image = global::VSynth.Properties.Resources.deleteImage;
            this.buttonDeleteSampleRate.Location = new System.Drawing.Point(226, 3);
            this.buttonDeleteSampleRate.Name = "buttonDeleteSampleRate";
            this.buttonDeleteSampleRate.Size = new System.Drawing.Size(27, 22);
            this.buttonDeleteSampleRate.TabIndex = 38;
            this.toolTip.SetToolTip(this.buttonDeleteSampleRate, "delete Sample Rate");
            this.buttonDeleteSampleRate.UseVisualStyleBackColor = true;
            this.buttonDeleteSampleRate.Click += new System.EventHandler(this.buttonDeleteSampleRate_Click);
            // 
            // buttonAddSampleRate
            // 
            this.buttonAddSampleRate.Image = global::VSynth.Properties.Resources.addImage;
            this.buttonAddSampleRate.Location = new System.Drawing.Point(197, 3);
            this.buttonAddSampleRate.Name = "buttonAddSampleRate";
            this.buttonAddSampleRate.Size = new System.Drawing.Size(27, 22);
            this.buttonAddSampleRate.TabIndex = 37;
            this.toolTip.SetToolTip(this.buttonAddSampleRate, "add new Sample Rate");
            this.buttonAddSampleRate.UseVisualStyleBackColor = true;
            this.buttonAddSampleRate.Click += new System.EventHandler(this.buttonAddSampleRate_Click);
            // 
            // labelBitsPerSample
            // 
            this.labelBitsPerSample.AutoSize = true;
            this.labelBitsPerSample.Location = new System.Drawing.Point(3, 33);
            this.labelBitsPerSample.Name = "labelBitsPerSample";
            this.labelBitsPerSample.Size = new System.Drawing.Size(83, 13);
            this.labelBitsPerSample.TabIndex = 35;
            this.labelBitsPerSample.Text = "Bits per Sample:";
            // 
            // comboBoxSampleRate
            // 
            this.comboBoxSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSampleRate.Location = new System.Drawing.Point(89, 4);
            this.comboBoxSampleRate.Name = "comboBoxSampleRate";
            this.comboBoxSampleRate.Size = new System.Drawing.Size(104, 21);
            this.comboBoxSampleRate.TabIndex = 34;
            this.comboBoxSampleRate.SelectedIndexChanged += new System.EventHandler(this.comboBoxSampleRate_SelectedIndexChanged);
            // 
            // labelSampleRate
            // 
            this.labelSampleRate.AutoSize = true;
            this.labelSampleRate.Location = new System.Drawing.Point(3, 7);
            this.labelSampleRate.Name = "labelSampleRate";
            this.labelSampleRate.Size = new System.Drawing.Size(71, 13);
            this.labelSampleRate.TabIndex = 18;
            this.labelSampleRate.Text = "Sample Rate:";
            // 
            // panelDevices
            // 
            this.panelDevices.Controls.Add(this.comboBoxDevices);
            this.panelDevices.Controls.Add(this.labelDevice);
            this.panelDevices.Controls.Add(this.panelProperties);
            this.panelDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDevices.Location = new System.Drawing.Point(0, 0);
            this.panelDevices.Name = "panelDevices";
            this.panelDevices.Size = new System.Drawing.Size(374, 237);
            this.panelDevices.TabIndex = 21;
            // 
            // checkBoxDefaultSettings
            // 
            this.checkBoxDefaultSettings.AutoSize = true;
            this.checkBoxDefaultSettings.Location = new System.Drawing.Point(6, 53);
            this.checkBoxDefaultSettings.Name = "checkBoxDefaultSettings";
            this.checkBoxDefaultSettings.Size = new System.Drawing.Size(158, 17);
            this.checkBoxDefaultSettings.TabIndex = 50;
            this.checkBoxDefaultSettings.Text = "Use default Device Settings";
            this.checkBoxDefaultSettings.UseVisualStyleBackColor = true;
            this.checkBoxDefaultSettings.CheckedChanged += new System.EventHandler(this.checkBoxDefaultSettings_CheckedChanged);
            // 
            // panelSettings
            // 
            this.panelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSettings.Controls.Add(this.labelSampleRate);
            this.panelSettings.Controls.Add(this.comboBoxSampleRate);
            this.panelSettings.Controls.Add(this.labelBitsPerSample);
            this.panelSettings.Controls.Add(this.buttonAddSampleRate);
            this.panelSettings.Controls.Add(this.buttonDeleteSampleRate);
            this.panelSettings.Controls.Add(this.comboBoxBitsPerSample);
            this.panelSettings.Location = new System.Drawing.Point(1, 71);
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Size = new System.Drawing.Size(365, 55);
            this.panelSettings.TabIndex = 51;
            // 
            // AudioOutCoreAudioUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.panelDevices);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "AudioOutCoreAudioUserControl";
            this.Padding = new System.Windows.Forms.Padding(0);
            this.Size = new System.Drawing.Size(374, 237);
            this.Load += new System.EventHandler(this.AudioOutCoreAudioUserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).EndInit();
            this.panelProperties.ResumeLayout(false);
            this.panelProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            this.panelDevices.ResumeLayout(false);
            this.panelDevices.PerformLayout();
            this.panelSettings.ResumeLayout(false);
            this.panelSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxDevices;
        private System.Windows.Forms.Label labelDevice;
        private System.Windows.Forms.TrackBar trackBarVolume;
        private System.Windows.Forms.Label labelVolume;
        private System.Windows.Forms.Panel panelProperties;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label labelSampleRate;
        private System.Windows.Forms.Panel panelDevices;
        private System.Windows.Forms.ComboBox comboBoxSampleRate;
        private System.Windows.Forms.Label labelBitsPerSample;
        private System.Windows.Forms.Button buttonAddSampleRate;
        private System.Windows.Forms.Button buttonDeleteSampleRate;
        private System.Windows.Forms.Label labelVolumePercent;
        private System.Windows.Forms.TextBox textBoxLatency;
        private System.Windows.Forms.Label labelLatency;
        private System.Windows.Forms.PictureBox pictureBoxWarning;
        private System.Windows.Forms.ComboBox comboBoxBitsPerSample;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.Button buttonSetDefault;
        private System.Windows.Forms.CheckBox checkBoxDefaultSettings;
        private System.Windows.Forms.Panel panelSettings;
    }
}
