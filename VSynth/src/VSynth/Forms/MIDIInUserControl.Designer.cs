namespace VSynth.Forms
{
    partial class MIDIInUserControl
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
            this.labelDevice = new System.Windows.Forms.Label();
            this.comboBoxDevices = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoDetect = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelDevice
            // 
            this.labelDevice.AutoSize = true;
            this.labelDevice.Location = new System.Drawing.Point(3, 8);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(44, 13);
            this.labelDevice.TabIndex = 0;
            this.labelDevice.Text = "Device:";
            // 
            // comboBoxDevices
            // 
            this.comboBoxDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDevices.FormattingEnabled = true;
            this.comboBoxDevices.Location = new System.Drawing.Point(53, 4);
            this.comboBoxDevices.Name = "comboBoxDevices";
            this.comboBoxDevices.Size = new System.Drawing.Size(287, 21);
            this.comboBoxDevices.TabIndex = 1;
            // 
            // checkBoxAutoDetect
            // 
            this.checkBoxAutoDetect.AutoSize = true;
            this.checkBoxAutoDetect.Location = new System.Drawing.Point(53, 33);
            this.checkBoxAutoDetect.Name = "checkBoxAutoDetect";
            this.checkBoxAutoDetect.Size = new System.Drawing.Size(117, 17);
            this.checkBoxAutoDetect.TabIndex = 2;
            this.checkBoxAutoDetect.Text = "Device auto detect";
            this.checkBoxAutoDetect.UseVisualStyleBackColor = true;
            // 
            // MIDIInUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.checkBoxAutoDetect);
            this.Controls.Add(this.comboBoxDevices);
            this.Controls.Add(this.labelDevice);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "MIDIInUserControl";
            this.Size = new System.Drawing.Size(345, 183);
            this.Load += new System.EventHandler(this.MIDIInUserControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelDevice;
        private System.Windows.Forms.ComboBox comboBoxDevices;
        private System.Windows.Forms.CheckBox checkBoxAutoDetect;
    }
}
