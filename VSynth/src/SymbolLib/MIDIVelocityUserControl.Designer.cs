namespace SymbolLib
{
    partial class MIDIVelocityUserControl
    {
        private System.ComponentModel.IContainer components = null;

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
            this.trackBarVolume = new System.Windows.Forms.TrackBar();
            this.buttonEnableAll = new System.Windows.Forms.Button();
            this.groupBoxProperties = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numericUpDownVolume = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxOutput = new System.Windows.Forms.PictureBox();
            this.pictureBoxInput = new System.Windows.Forms.PictureBox();
            this.labelOutput = new System.Windows.Forms.Label();
            this.labelInput = new System.Windows.Forms.Label();
            this.groupBoxSensitivity = new System.Windows.Forms.GroupBox();
            this.numericUpDownSensitivity = new System.Windows.Forms.NumericUpDown();
            this.trackBarSensitivity = new System.Windows.Forms.TrackBar();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.ControlManager = new SymbolLib.SymbolControlManager();
            this.buttonDisableAll = new System.Windows.Forms.Button();
            this.panelClient = new System.Windows.Forms.Panel();
            this.panelValues = new System.Windows.Forms.Panel();
            this.textBoxSelectedNotes = new System.Windows.Forms.TextBox();
            this.labelSelectedNotes = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonApplyToAllNotes = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).BeginInit();
            this.groupBoxProperties.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOutput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInput)).BeginInit();
            this.groupBoxSensitivity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSensitivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSensitivity)).BeginInit();
            this.panelClient.SuspendLayout();
            this.panelValues.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // trackBarVolume
            // 
            this.trackBarVolume.Location = new System.Drawing.Point(6, 12);
            this.trackBarVolume.Maximum = 127;
            this.trackBarVolume.Name = "trackBarVolume";
            this.trackBarVolume.Size = new System.Drawing.Size(163, 45);
            this.trackBarVolume.TabIndex = 4;
            this.trackBarVolume.TickFrequency = 10;
            this.trackBarVolume.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBarVolume.ValueChanged += new System.EventHandler(this.trackBarVolume_ValueChanged);
            // 
            // buttonEnableAll
            // 
            this.buttonEnableAll.Location = new System.Drawing.Point(1, 3);
            this.buttonEnableAll.Name = "buttonEnableAll";
            this.buttonEnableAll.Size = new System.Drawing.Size(75, 23);
            this.buttonEnableAll.TabIndex = 6;
            this.buttonEnableAll.Text = "Enable all";
            this.buttonEnableAll.UseVisualStyleBackColor = true;
            this.buttonEnableAll.Click += new System.EventHandler(this.buttonEnableAll_Click);
            // 
            // groupBoxProperties
            // 
            this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxProperties.Controls.Add(this.buttonApplyToAllNotes);
            this.groupBoxProperties.Controls.Add(this.groupBox1);
            this.groupBoxProperties.Controls.Add(this.pictureBoxOutput);
            this.groupBoxProperties.Controls.Add(this.pictureBoxInput);
            this.groupBoxProperties.Controls.Add(this.labelOutput);
            this.groupBoxProperties.Controls.Add(this.labelInput);
            this.groupBoxProperties.Controls.Add(this.groupBoxSensitivity);
            this.groupBoxProperties.Location = new System.Drawing.Point(6, 27);
            this.groupBoxProperties.Name = "groupBoxProperties";
            this.groupBoxProperties.Size = new System.Drawing.Size(703, 170);
            this.groupBoxProperties.TabIndex = 35;
            this.groupBoxProperties.TabStop = false;
            this.groupBoxProperties.Text = "Properties";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.trackBarVolume);
            this.groupBox1.Controls.Add(this.numericUpDownVolume);
            this.groupBox1.Location = new System.Drawing.Point(6, 17);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(219, 60);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Volume";
            // 
            // numericUpDownVolume
            // 
            this.numericUpDownVolume.Location = new System.Drawing.Point(170, 24);
            this.numericUpDownVolume.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.numericUpDownVolume.Name = "numericUpDownVolume";
            this.numericUpDownVolume.Size = new System.Drawing.Size(42, 20);
            this.numericUpDownVolume.TabIndex = 30;
            this.numericUpDownVolume.ValueChanged += new System.EventHandler(this.numericUpDownVolume_ValueChanged);
            // 
            // pictureBoxOutput
            // 
            this.pictureBoxOutput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxOutput.Location = new System.Drawing.Point(295, 92);
            this.pictureBoxOutput.Name = "pictureBoxOutput";
            this.pictureBoxOutput.Size = new System.Drawing.Size(395, 67);
            this.pictureBoxOutput.TabIndex = 28;
            this.pictureBoxOutput.TabStop = false;
            this.pictureBoxOutput.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxOutput_Paint);
            // 
            // pictureBoxInput
            // 
            this.pictureBoxInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxInput.Location = new System.Drawing.Point(295, 22);
            this.pictureBoxInput.Name = "pictureBoxInput";
            this.pictureBoxInput.Size = new System.Drawing.Size(395, 67);
            this.pictureBoxInput.TabIndex = 27;
            this.pictureBoxInput.TabStop = false;
            this.pictureBoxInput.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxInput_Paint);
            // 
            // labelOutput
            // 
            this.labelOutput.AutoSize = true;
            this.labelOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOutput.Location = new System.Drawing.Point(246, 113);
            this.labelOutput.Name = "labelOutput";
            this.labelOutput.Size = new System.Drawing.Size(46, 15);
            this.labelOutput.TabIndex = 26;
            this.labelOutput.Text = "Output:";
            // 
            // labelInput
            // 
            this.labelInput.AutoSize = true;
            this.labelInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInput.Location = new System.Drawing.Point(246, 46);
            this.labelInput.Name = "labelInput";
            this.labelInput.Size = new System.Drawing.Size(37, 15);
            this.labelInput.TabIndex = 25;
            this.labelInput.Text = "Input:";
            // 
            // groupBoxSensitivity
            // 
            this.groupBoxSensitivity.Controls.Add(this.numericUpDownSensitivity);
            this.groupBoxSensitivity.Controls.Add(this.trackBarSensitivity);
            this.groupBoxSensitivity.Location = new System.Drawing.Point(6, 77);
            this.groupBoxSensitivity.Name = "groupBoxSensitivity";
            this.groupBoxSensitivity.Size = new System.Drawing.Size(219, 60);
            this.groupBoxSensitivity.TabIndex = 24;
            this.groupBoxSensitivity.TabStop = false;
            this.groupBoxSensitivity.Text = "Sensitivity";
            // 
            // numericUpDownSensitivity
            // 
            this.numericUpDownSensitivity.Location = new System.Drawing.Point(170, 24);
            this.numericUpDownSensitivity.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownSensitivity.Name = "numericUpDownSensitivity";
            this.numericUpDownSensitivity.Size = new System.Drawing.Size(42, 20);
            this.numericUpDownSensitivity.TabIndex = 29;
            this.numericUpDownSensitivity.ValueChanged += new System.EventHandler(this.numericUpDownSensitivity_ValueChanged);
            // 
            // trackBarSensitivity
            // 
            this.trackBarSensitivity.Location = new System.Drawing.Point(6, 14);
            this.trackBarSensitivity.Maximum = 100;
            this.trackBarSensitivity.Minimum = -100;
            this.trackBarSensitivity.Name = "trackBarSensitivity";
            this.trackBarSensitivity.Size = new System.Drawing.Size(163, 45);
            this.trackBarSensitivity.TabIndex = 22;
            this.trackBarSensitivity.TickFrequency = 10;
            this.trackBarSensitivity.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBarSensitivity.ValueChanged += new System.EventHandler(this.trackBarSensitivity_ValueChanged);
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Location = new System.Drawing.Point(6, 5);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Size = new System.Drawing.Size(65, 17);
            this.checkBoxEnabled.TabIndex = 2;
            this.checkBoxEnabled.Text = "Enabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.checkBoxEnabled_CheckedChanged);
            // 
            // ControlManager
            // 
            this.ControlManager.AutoScroll = true;
            this.ControlManager.BackColor = System.Drawing.SystemColors.Control;
            this.ControlManager.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ControlManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ControlManager.Location = new System.Drawing.Point(0, 30);
            this.ControlManager.Name = "ControlManager";
            this.ControlManager.Size = new System.Drawing.Size(717, 96);
            this.ControlManager.TabIndex = 1;
            // 
            // buttonDisableAll
            // 
            this.buttonDisableAll.Location = new System.Drawing.Point(81, 3);
            this.buttonDisableAll.Name = "buttonDisableAll";
            this.buttonDisableAll.Size = new System.Drawing.Size(75, 23);
            this.buttonDisableAll.TabIndex = 7;
            this.buttonDisableAll.Text = "Disable all";
            this.buttonDisableAll.UseVisualStyleBackColor = true;
            this.buttonDisableAll.Click += new System.EventHandler(this.buttonDisableAll_Click);
            // 
            // panelClient
            // 
            this.panelClient.BackColor = System.Drawing.SystemColors.Window;
            this.panelClient.Controls.Add(this.panelValues);
            this.panelClient.Controls.Add(this.textBoxSelectedNotes);
            this.panelClient.Controls.Add(this.labelSelectedNotes);
            this.panelClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClient.Location = new System.Drawing.Point(2, 128);
            this.panelClient.Name = "panelClient";
            this.panelClient.Size = new System.Drawing.Size(717, 230);
            this.panelClient.TabIndex = 38;
            // 
            // panelValues
            // 
            this.panelValues.Controls.Add(this.groupBoxProperties);
            this.panelValues.Controls.Add(this.checkBoxEnabled);
            this.panelValues.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelValues.Enabled = false;
            this.panelValues.Location = new System.Drawing.Point(0, 32);
            this.panelValues.Name = "panelValues";
            this.panelValues.Size = new System.Drawing.Size(717, 198);
            this.panelValues.TabIndex = 36;
            // 
            // textBoxSelectedNotes
            // 
            this.textBoxSelectedNotes.Location = new System.Drawing.Point(93, 6);
            this.textBoxSelectedNotes.Name = "textBoxSelectedNotes";
            this.textBoxSelectedNotes.ReadOnly = true;
            this.textBoxSelectedNotes.Size = new System.Drawing.Size(94, 20);
            this.textBoxSelectedNotes.TabIndex = 5;
            this.textBoxSelectedNotes.TextChanged += new System.EventHandler(this.textBoxSelectedNotes_TextChanged);
            // 
            // labelSelectedNotes
            // 
            this.labelSelectedNotes.AutoSize = true;
            this.labelSelectedNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectedNotes.Location = new System.Drawing.Point(3, 7);
            this.labelSelectedNotes.Name = "labelSelectedNotes";
            this.labelSelectedNotes.Size = new System.Drawing.Size(87, 15);
            this.labelSelectedNotes.TabIndex = 21;
            this.labelSelectedNotes.Text = "Selected Note:";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.ControlManager);
            this.panelTop.Controls.Add(this.panelButtons);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(2, 2);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(717, 126);
            this.panelTop.TabIndex = 39;
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.SystemColors.Window;
            this.panelButtons.Controls.Add(this.buttonDisableAll);
            this.panelButtons.Controls.Add(this.buttonEnableAll);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(717, 30);
            this.panelButtons.TabIndex = 40;
            // 
            // buttonApplyToAllNotes
            // 
            this.buttonApplyToAllNotes.Location = new System.Drawing.Point(5, 143);
            this.buttonApplyToAllNotes.Name = "buttonApplyToAllNotes";
            this.buttonApplyToAllNotes.Size = new System.Drawing.Size(111, 23);
            this.buttonApplyToAllNotes.TabIndex = 31;
            this.buttonApplyToAllNotes.Text = "Apply to all Notes";
            this.buttonApplyToAllNotes.UseVisualStyleBackColor = true;
            this.buttonApplyToAllNotes.Click += new System.EventHandler(this.buttonApplyToAllNotes_Click);
            // 
            // MIDIVelocityUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.panelTop);
            this.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.Name = "MIDIVelocityUserControl";
            this.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Size = new System.Drawing.Size(721, 360);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).EndInit();
            this.groupBoxProperties.ResumeLayout(false);
            this.groupBoxProperties.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOutput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInput)).EndInit();
            this.groupBoxSensitivity.ResumeLayout(false);
            this.groupBoxSensitivity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSensitivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSensitivity)).EndInit();
            this.panelClient.ResumeLayout(false);
            this.panelClient.PerformLayout();
            this.panelValues.ResumeLayout(false);
            this.panelValues.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TrackBar trackBarVolume;
        private System.Windows.Forms.Button buttonEnableAll;
        private System.Windows.Forms.GroupBox groupBoxProperties;
        private System.Windows.Forms.CheckBox checkBoxEnabled;
        private SymbolLib.SymbolControlManager ControlManager;
        private System.Windows.Forms.Button buttonDisableAll;
        private System.Windows.Forms.Panel panelClient;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.TextBox textBoxSelectedNotes;
        private System.Windows.Forms.Label labelSelectedNotes;
        private System.Windows.Forms.Panel panelValues;
        private System.Windows.Forms.TrackBar trackBarSensitivity;
        private System.Windows.Forms.GroupBox groupBoxSensitivity;
        private System.Windows.Forms.Label labelOutput;
        private System.Windows.Forms.Label labelInput;
        private System.Windows.Forms.PictureBox pictureBoxInput;
        private System.Windows.Forms.PictureBox pictureBoxOutput;
        private System.Windows.Forms.NumericUpDown numericUpDownSensitivity;
        private System.Windows.Forms.NumericUpDown numericUpDownVolume;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonApplyToAllNotes;
    }
}
