namespace VSynth
{
    partial class MidiSoundUserControl
    {
        private System.ComponentModel.IContainer components = null;
        private VSynth.Sound.KeyboardSymbolManager KeyboardSymbolManager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainerHeadSounds = new System.Windows.Forms.SplitContainer();
            this.editBox = new System.Windows.Forms.Panel();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.splitContainerPresetSound = new System.Windows.Forms.SplitContainer();
            this.panelPreset = new PresetUserControl();
            this.KeyboardSymbolManager = new VSynth.Sound.KeyboardSymbolManager();
            this.panelSettings = new SoundSettingsControl();
            this.splitContainerHeadSounds.Panel1.SuspendLayout();
            this.splitContainerHeadSounds.Panel2.SuspendLayout();
            this.splitContainerHeadSounds.SuspendLayout();
            this.editBox.SuspendLayout();
            this.splitContainerPresetSound.Panel1.SuspendLayout();
            this.splitContainerPresetSound.Panel2.SuspendLayout();
            this.splitContainerPresetSound.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerHeadSounds
            // 
            this.splitContainerHeadSounds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerHeadSounds.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerHeadSounds.Location = new System.Drawing.Point(0, 0);
            this.splitContainerHeadSounds.Name = "splitContainerHeadSounds";
            this.splitContainerHeadSounds.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerHeadSounds.Panel1
            // 
            this.splitContainerHeadSounds.Panel1.Controls.Add(this.KeyboardSymbolManager);
            this.splitContainerHeadSounds.Panel1.Controls.Add(this.panelSettings);
            // 
            // splitContainerHeadSounds.Panel2
            // 
            this.splitContainerHeadSounds.Panel2.Controls.Add(this.editBox);
            this.splitContainerHeadSounds.Size = new System.Drawing.Size(441, 319);
            this.splitContainerHeadSounds.SplitterDistance = 124;
            this.splitContainerHeadSounds.TabIndex = 10;
            // 
            // editBox
            // 
            this.editBox.BackColor = System.Drawing.Color.Silver;
            this.editBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.editBox.Controls.Add(this.buttonSettings);
            this.editBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.editBox.Location = new System.Drawing.Point(0, 0);
            this.editBox.Name = "editBox";
            this.editBox.Size = new System.Drawing.Size(441, 32);
            this.editBox.TabIndex = 9;
            this.editBox.Visible = false;
            // 
            // buttonSettings
            // 
            this.buttonSettings.Image = global::VSynth.Properties.Resources.propertyImage;
            this.buttonSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSettings.Location = new System.Drawing.Point(6, 4);
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Size = new System.Drawing.Size(70, 23);
            this.buttonSettings.TabIndex = 6;
            this.buttonSettings.Text = "Settings";
            this.buttonSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // splitContainerPresetSound
            // 
            this.splitContainerPresetSound.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerPresetSound.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerPresetSound.Location = new System.Drawing.Point(3, 3);
            this.splitContainerPresetSound.Name = "splitContainerPresetSound";
            // 
            // splitContainerPresetSound.Panel1
            // 
            this.splitContainerPresetSound.Panel1.Controls.Add(this.panelPreset);
            // 
            // splitContainerPresetSound.Panel2
            // 
            this.splitContainerPresetSound.Panel2.Controls.Add(this.splitContainerHeadSounds);
            this.splitContainerPresetSound.Size = new System.Drawing.Size(643, 319);
            this.splitContainerPresetSound.SplitterDistance = 198;
            this.splitContainerPresetSound.TabIndex = 9;
            // 
            // panelPreset
            // 
            this.panelPreset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPreset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPreset.Location = new System.Drawing.Point(0, 0);
            this.panelPreset.Name = "panelPreset";
            this.panelPreset.Padding = new System.Windows.Forms.Padding(2);
            this.panelPreset.Size = new System.Drawing.Size(198, 319);
            this.panelPreset.TabIndex = 2;
            // 
            // KeyboardSymbolManager
            // 
            this.KeyboardSymbolManager.AutoScroll = true;
            this.KeyboardSymbolManager.BackColor = System.Drawing.Color.DimGray;
            this.KeyboardSymbolManager.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.KeyboardSymbolManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KeyboardSymbolManager.Location = new System.Drawing.Point(0, 51);
            this.KeyboardSymbolManager.Name = "KeyboardSymbolManager";
            this.KeyboardSymbolManager.Size = new System.Drawing.Size(441, 73);
            this.KeyboardSymbolManager.TabIndex = 2;
            // 
            // panelSettings
            // 
            this.panelSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSettings.Location = new System.Drawing.Point(0, 0);
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Size = new System.Drawing.Size(441, 51);
            this.panelSettings.TabIndex = 7;
            // 
            // MidiSoundUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.Controls.Add(this.splitContainerPresetSound);
            this.Name = "MidiSoundUserControl";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(649, 325);
            this.Enter += new System.EventHandler(this.MidiSoundUserControl_Enter);
            this.splitContainerHeadSounds.Panel1.ResumeLayout(false);
            this.splitContainerHeadSounds.Panel2.ResumeLayout(false);
            this.splitContainerHeadSounds.ResumeLayout(false);
            this.editBox.ResumeLayout(false);
            this.splitContainerPresetSound.Panel1.ResumeLayout(false);
            this.splitContainerPresetSound.Panel2.ResumeLayout(false);
            this.splitContainerPresetSound.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private SoundSettingsControl panelSettings;
        private System.Windows.Forms.SplitContainer splitContainerPresetSound;
        private SoundSettingsControl soundSettingsControl;
        private PresetUserControl panelPreset;
        private System.Windows.Forms.Panel editBox;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.SplitContainer splitContainerHeadSounds;
    }
}
