/*
 * Keeps a NoteRange in step with two lists of note names, where a list index is the position in
 * Note.MidiNotes. Each list's handler stores its end of the range and, when the two ends cross,
 * moves the other list, whose own handler then stores the new value.
 */
using System;
using System.Windows.Forms;
using MIDI;

namespace SymbolLib
{
    /// <summary>
    /// Drop-down of MIDIKeyboardEditor: the lowest and the highest key of a keyboard, picked by
    /// note name. The lowest key never lies above the highest one.
    /// </summary>
    [System.ComponentModel.DesignerCategory("code")]
    public class MIDIKeyboardRangeUserControl : System.Windows.Forms.UserControl
    {
        private Label labelStart;
        private Label labelEnd;
        private ComboBox comboBoxStart;
        private ComboBox comboBoxEnd;

        NoteRange _Range = new NoteRange();
        public NoteRange Range { get { return _Range; } }

        public MIDIKeyboardRangeUserControl()
        {
            InitializeComponent();
            comboBoxStart.Items.AddRange(Note.MidiNotes);
            comboBoxEnd.Items.AddRange(Note.MidiNotes);
        }

        public void SetValue(NoteRange noteRange)
        {
            // Both ends are stored before the lists change, so the handlers raised by setting
            // SelectedIndex compare against the new range and not a half-updated one.
            _Range.Start = noteRange.Start;
            _Range.End = noteRange.End;
            comboBoxStart.SelectedIndex = noteRange.Start;
            comboBoxEnd.SelectedIndex = noteRange.End;
        }

        private void comboBoxStart_SelectedIndexChanged(object sender, EventArgs e)
        {
            _Range.Start = comboBoxStart.SelectedIndex;
            // Example: with the range 60..64, picking 70 as start moves the end list to 70, and
            // its handler stores End = 70.
            if (_Range.End < _Range.Start)
                comboBoxEnd.SelectedIndex = _Range.Start;
        }

        private void comboBoxEnd_SelectedIndexChanged(object sender, EventArgs e)
        {
            _Range.End = comboBoxEnd.SelectedIndex;
            if (_Range.Start > _Range.End)
                comboBoxStart.SelectedIndex = _Range.End;
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.labelStart = new System.Windows.Forms.Label();
            this.labelEnd = new System.Windows.Forms.Label();
            this.comboBoxStart = new System.Windows.Forms.ComboBox();
            this.comboBoxEnd = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // labelStart
            // 
            this.labelStart.AutoSize = true;
            this.labelStart.Location = new System.Drawing.Point(4, 9);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new System.Drawing.Size(33, 13);
            this.labelStart.TabIndex = 0;
            this.labelStart.Text = "From:";
            // 
            // comboBoxStart
            // 
            this.comboBoxStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStart.Location = new System.Drawing.Point(40, 6);
            this.comboBoxStart.MaxDropDownItems = 16;
            this.comboBoxStart.Name = "comboBoxStart";
            this.comboBoxStart.Size = new System.Drawing.Size(80, 21);
            this.comboBoxStart.TabIndex = 1;
            this.comboBoxStart.SelectedIndexChanged += new System.EventHandler(this.comboBoxStart_SelectedIndexChanged);
            // 
            // labelEnd
            // 
            this.labelEnd.AutoSize = true;
            this.labelEnd.Location = new System.Drawing.Point(4, 36);
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Size = new System.Drawing.Size(23, 13);
            this.labelEnd.TabIndex = 2;
            this.labelEnd.Text = "To:";
            // 
            // comboBoxEnd
            // 
            this.comboBoxEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnd.Location = new System.Drawing.Point(40, 33);
            this.comboBoxEnd.MaxDropDownItems = 16;
            this.comboBoxEnd.Name = "comboBoxEnd";
            this.comboBoxEnd.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEnd.TabIndex = 3;
            this.comboBoxEnd.SelectedIndexChanged += new System.EventHandler(this.comboBoxEnd_SelectedIndexChanged);
            // 
            // MIDIKeyboardRangeUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxEnd);
            this.Controls.Add(this.labelEnd);
            this.Controls.Add(this.comboBoxStart);
            this.Controls.Add(this.labelStart);
            this.Name = "MIDIKeyboardRangeUserControl";
            this.Size = new System.Drawing.Size(126, 60);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
