using System;
using System.Windows.Forms;

namespace VSynth.Forms
{
  partial class AudioInCoreAudioUserControl
  {
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.enableMicrophone = new System.Windows.Forms.Button();
      this.comboBoxDevices = new System.Windows.Forms.ComboBox();
      this.trackBarVolume = new System.Windows.Forms.TrackBar();
      this.labelSampleRate = new System.Windows.Forms.Label();
      this.labelVolume = new System.Windows.Forms.Label();
      this.labelBitsPerSample = new System.Windows.Forms.Label();
      this.labelVolumePercent = new System.Windows.Forms.Label();
      this.labelLoudness = new System.Windows.Forms.Label();
      this.panelProperties = new System.Windows.Forms.Panel();
      this.textBoxBitsPerSample = new System.Windows.Forms.TextBox();
      this.textBoxSampleRate = new System.Windows.Forms.TextBox();
      this.symbolPanelManager = new SymbolLib.SymbolPanel();
      this.labelDevice = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).BeginInit();
      this.panelProperties.SuspendLayout();
      this.SuspendLayout();
      // 
      // enableMicrophone
      // 
      this.enableMicrophone.Image = global::VSynth.Properties.Resources.microphoneImage;
      this.enableMicrophone.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.enableMicrophone.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.enableMicrophone.Location = new System.Drawing.Point(287, 84);
      this.enableMicrophone.Name = "enableMicrophone";
      this.enableMicrophone.Size = new System.Drawing.Size(48, 23);
      this.enableMicrophone.TabIndex = 1;
      this.enableMicrophone.Text = "Off";
      this.enableMicrophone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.enableMicrophone.UseVisualStyleBackColor = true;
      this.enableMicrophone.Visible = false;
      // 
      // comboBoxDevices
      // 
      this.comboBoxDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxDevices.FormattingEnabled = true;
      this.comboBoxDevices.Location = new System.Drawing.Point(53, 4);
      this.comboBoxDevices.Name = "comboBoxDevices";
      this.comboBoxDevices.Size = new System.Drawing.Size(307, 21);
      this.comboBoxDevices.TabIndex = 0;
      this.comboBoxDevices.SelectedIndexChanged += new System.EventHandler(this.comboBoxDevices_SelectedIndexChanged);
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
      // labelSampleRate
      // 
      this.labelSampleRate.AutoSize = true;
      this.labelSampleRate.Location = new System.Drawing.Point(3, 62);
      this.labelSampleRate.Name = "labelSampleRate";
      this.labelSampleRate.Size = new System.Drawing.Size(71, 13);
      this.labelSampleRate.TabIndex = 18;
      this.labelSampleRate.Text = "Sample Rate:";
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
      // labelBitsPerSample
      // 
      this.labelBitsPerSample.AutoSize = true;
      this.labelBitsPerSample.Location = new System.Drawing.Point(3, 88);
      this.labelBitsPerSample.Name = "labelBitsPerSample";
      this.labelBitsPerSample.Size = new System.Drawing.Size(83, 13);
      this.labelBitsPerSample.TabIndex = 35;
      this.labelBitsPerSample.Text = "Bits per Sample:";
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
      // labelLoudness
      // 
      this.labelLoudness.AutoSize = true;
      this.labelLoudness.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.labelLoudness.Location = new System.Drawing.Point(4, 118);
      this.labelLoudness.Name = "labelLoudness";
      this.labelLoudness.Size = new System.Drawing.Size(56, 13);
      this.labelLoudness.TabIndex = 5;
      this.labelLoudness.Text = "Loudness:";
      // 
      // panelProperties
      // 
      this.panelProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panelProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelProperties.Controls.Add(this.textBoxBitsPerSample);
      this.panelProperties.Controls.Add(this.textBoxSampleRate);
      this.panelProperties.Controls.Add(this.labelLoudness);
      this.panelProperties.Controls.Add(this.enableMicrophone);
      this.panelProperties.Controls.Add(this.symbolPanelManager);
      this.panelProperties.Controls.Add(this.labelVolumePercent);
      this.panelProperties.Controls.Add(this.labelBitsPerSample);
      this.panelProperties.Controls.Add(this.labelVolume);
      this.panelProperties.Controls.Add(this.labelSampleRate);
      this.panelProperties.Controls.Add(this.trackBarVolume);
      this.panelProperties.Location = new System.Drawing.Point(2, 30);
      this.panelProperties.Name = "panelProperties";
      this.panelProperties.Size = new System.Drawing.Size(358, 178);
      this.panelProperties.TabIndex = 20;
      // 
      // textBoxBitsPerSample
      // 
      this.textBoxBitsPerSample.Location = new System.Drawing.Point(89, 85);
      this.textBoxBitsPerSample.Name = "textBoxBitsPerSample";
      this.textBoxBitsPerSample.ReadOnly = true;
      this.textBoxBitsPerSample.Size = new System.Drawing.Size(50, 20);
      this.textBoxBitsPerSample.TabIndex = 51;
      // 
      // textBoxSampleRate
      // 
      this.textBoxSampleRate.Location = new System.Drawing.Point(89, 60);
      this.textBoxSampleRate.Name = "textBoxSampleRate";
      this.textBoxSampleRate.ReadOnly = true;
      this.textBoxSampleRate.Size = new System.Drawing.Size(77, 20);
      this.textBoxSampleRate.TabIndex = 51;
      // 
      // symbolPanelManager
      // 
      this.symbolPanelManager.AutoScroll = true;
      this.symbolPanelManager.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.symbolPanelManager.Location = new System.Drawing.Point(89, 121);
      this.symbolPanelManager.Name = "symbolPanelManager";
      this.symbolPanelManager.Size = new System.Drawing.Size(189, 9);
      this.symbolPanelManager.TabIndex = 4;
      this.symbolPanelManager.Resize += new System.EventHandler(this.symbolPanelManager_Resize);
      // 
      // labelDevice
      // 
      this.labelDevice.AutoSize = true;
      this.labelDevice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.labelDevice.Location = new System.Drawing.Point(4, 8);
      this.labelDevice.Name = "labelDevice";
      this.labelDevice.Size = new System.Drawing.Size(44, 13);
      this.labelDevice.TabIndex = 21;
      this.labelDevice.Text = "Device:";
      // 
      // AudioInCoreAudioUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Controls.Add(this.labelDevice);
      this.Controls.Add(this.panelProperties);
      this.Controls.Add(this.comboBoxDevices);
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "AudioInCoreAudioUserControl";
      this.Size = new System.Drawing.Size(362, 210);
      this.Load += new System.EventHandler(this.AudioInCoreAudioUserControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).EndInit();
      this.panelProperties.ResumeLayout(false);
      this.panelProperties.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button enableMicrophone;
    private System.Windows.Forms.ComboBox comboBoxDevices;
    private TrackBar trackBarVolume;
    private Label labelSampleRate;
    private Label labelVolume;
    private Label labelBitsPerSample;
    private Label labelVolumePercent;
    private SymbolLib.SymbolPanel symbolPanelManager;
    private Label labelLoudness;
    private Panel panelProperties;
    private Label labelDevice;
    private TextBox textBoxSampleRate;
    private TextBox textBoxBitsPerSample;
  }
}
