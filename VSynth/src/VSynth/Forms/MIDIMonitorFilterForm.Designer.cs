namespace VSynth.Forms
{
    partial class MIDIMonitorFilterForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.checkBoxNoteOn = new System.Windows.Forms.CheckBox();
            this.checkBoxNoteOff = new System.Windows.Forms.CheckBox();
            this.checkBoxAftertouch = new System.Windows.Forms.CheckBox();
            this.checkBoxChannelAftertouch = new System.Windows.Forms.CheckBox();
            this.checkBoxControl = new System.Windows.Forms.CheckBox();
            this.checkBoxProgramChange = new System.Windows.Forms.CheckBox();
            this.checkBoxPitchbend = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxNoteOn
            // 
            this.checkBoxNoteOn.AutoSize = true;
            this.checkBoxNoteOn.Location = new System.Drawing.Point(12, 12);
            this.checkBoxNoteOn.Name = "checkBoxNoteOn";
            this.checkBoxNoteOn.Size = new System.Drawing.Size(150, 17);
            this.checkBoxNoteOn.TabIndex = 0;
            this.checkBoxNoteOn.Text = "Note On";
            this.checkBoxNoteOn.UseVisualStyleBackColor = true;
            // 
            // checkBoxNoteOff
            // 
            this.checkBoxNoteOff.AutoSize = true;
            this.checkBoxNoteOff.Location = new System.Drawing.Point(12, 35);
            this.checkBoxNoteOff.Name = "checkBoxNoteOff";
            this.checkBoxNoteOff.Size = new System.Drawing.Size(150, 17);
            this.checkBoxNoteOff.TabIndex = 1;
            this.checkBoxNoteOff.Text = "Note Off";
            this.checkBoxNoteOff.UseVisualStyleBackColor = true;
            // 
            // checkBoxAftertouch
            // 
            this.checkBoxAftertouch.AutoSize = true;
            this.checkBoxAftertouch.Location = new System.Drawing.Point(12, 58);
            this.checkBoxAftertouch.Name = "checkBoxAftertouch";
            this.checkBoxAftertouch.Size = new System.Drawing.Size(150, 17);
            this.checkBoxAftertouch.TabIndex = 2;
            this.checkBoxAftertouch.Text = "Aftertouch";
            this.checkBoxAftertouch.UseVisualStyleBackColor = true;
            // 
            // checkBoxChannelAftertouch
            // 
            this.checkBoxChannelAftertouch.AutoSize = true;
            this.checkBoxChannelAftertouch.Location = new System.Drawing.Point(12, 81);
            this.checkBoxChannelAftertouch.Name = "checkBoxChannelAftertouch";
            this.checkBoxChannelAftertouch.Size = new System.Drawing.Size(150, 17);
            this.checkBoxChannelAftertouch.TabIndex = 3;
            this.checkBoxChannelAftertouch.Text = "Aftertouch (Channel)";
            this.checkBoxChannelAftertouch.UseVisualStyleBackColor = true;
            // 
            // checkBoxControl
            // 
            this.checkBoxControl.AutoSize = true;
            this.checkBoxControl.Location = new System.Drawing.Point(12, 104);
            this.checkBoxControl.Name = "checkBoxControl";
            this.checkBoxControl.Size = new System.Drawing.Size(150, 17);
            this.checkBoxControl.TabIndex = 4;
            this.checkBoxControl.Text = "Control";
            this.checkBoxControl.UseVisualStyleBackColor = true;
            // 
            // checkBoxProgramChange
            // 
            this.checkBoxProgramChange.AutoSize = true;
            this.checkBoxProgramChange.Location = new System.Drawing.Point(12, 127);
            this.checkBoxProgramChange.Name = "checkBoxProgramChange";
            this.checkBoxProgramChange.Size = new System.Drawing.Size(150, 17);
            this.checkBoxProgramChange.TabIndex = 5;
            this.checkBoxProgramChange.Text = "Program Change";
            this.checkBoxProgramChange.UseVisualStyleBackColor = true;
            // 
            // checkBoxPitchbend
            // 
            this.checkBoxPitchbend.AutoSize = true;
            this.checkBoxPitchbend.Location = new System.Drawing.Point(12, 150);
            this.checkBoxPitchbend.Name = "checkBoxPitchbend";
            this.checkBoxPitchbend.Size = new System.Drawing.Size(150, 17);
            this.checkBoxPitchbend.TabIndex = 6;
            this.checkBoxPitchbend.Text = "Pitch Wheel";
            this.checkBoxPitchbend.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(32, 181);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 7;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(113, 181);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // MIDIMonitorFilterForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(200, 216);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.checkBoxNoteOn);
            this.Controls.Add(this.checkBoxNoteOff);
            this.Controls.Add(this.checkBoxAftertouch);
            this.Controls.Add(this.checkBoxChannelAftertouch);
            this.Controls.Add(this.checkBoxControl);
            this.Controls.Add(this.checkBoxProgramChange);
            this.Controls.Add(this.checkBoxPitchbend);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MIDIMonitorFilterForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MIDI Monitor Filter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxNoteOn;
        private System.Windows.Forms.CheckBox checkBoxNoteOff;
        private System.Windows.Forms.CheckBox checkBoxAftertouch;
        private System.Windows.Forms.CheckBox checkBoxChannelAftertouch;
        private System.Windows.Forms.CheckBox checkBoxControl;
        private System.Windows.Forms.CheckBox checkBoxProgramChange;
        private System.Windows.Forms.CheckBox checkBoxPitchbend;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
    }
}
