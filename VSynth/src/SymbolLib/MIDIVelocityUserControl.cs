/*
 * Edits per-key velocity settings through a drawn piano keyboard: the constructor takes the
 * velocity array, and InsertNotes lays out one key symbol per visible MIDI note, each bound to the
 * array entry at its key index. A left click on a key goes through SSymbolNote.Msg to NoteOnOff,
 * which makes it the current note and loads its enable flag, volume and sensitivity into the
 * checkbox, track bars and up-down boxes. The value handlers write edits straight back into the
 * current note's entry and redraw the output graph, which plots each input velocity after the
 * note's Calculate. The value panel stays disabled until the selected-note text is filled, so the
 * handlers that touch the current note only run once one exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BaseLib;

using MIDI;
using VSynth;

namespace SymbolLib
{
    public partial class MIDIVelocityUserControl : BaseUserControl
    {
        /// <summary>
        /// A keyboard key drawn in the control's symbol manager; it holds its MIDI note number, the
        /// velocity entry it edits and the owning control it reports clicks to.
        /// </summary>
        public class SSymbolNote : SSymbolRectFrame
        {
            public int MidiNote;
            public SoundNoteVelocity NoteVelocity;
            public MIDIVelocityUserControl MIDIVelocityUserControl;

            /// <summary>
            /// noteOn marks the selected key, not a sounding note. The fill shows selection:
            /// selected keys get a gradient, unselected halftones are black and full tones white.
            /// The outline shows the enable flag: gray and 1 thick when enabled, coral and red and
            /// 2 thick when disabled.
            /// </summary>
            public void UpdateNote(bool noteOn, bool invalidate)
            {
                bool halftone = MIDI.Note.IsHalftone(this.MidiNote);

                if (noteOn)
                {
                    this.ShowGradient = true;
                    this.PropBackColor = halftone ? Color.DarkGray : Color.White;
                    this.PropFrontColor = halftone ? Color.DimGray : Color.Silver;
                }
                else
                {
                    this.ShowGradient = false;
                    this.PropBackColor = halftone ? Color.Black : Color.White;
                }

                if (this.NoteVelocity.Enable)
                {
                    this.PropTopLeftColor = Color.LightGray; ;
                    this.PropBottomRightColor  = Color.Gray;
                    
                    this.ThickOutline = 1;
                }
                else
                {
                    this.PropTopLeftColor  = Color.Coral;
                    this.PropBottomRightColor = Color.Red;
                    
                    this.ThickOutline = 2;
                }

                // Callers pass false while building the keyboard, before the key is placed, and
                // true for later state changes that must redraw.
                if (invalidate)
                {
                    this.Invalidate();
                }
            }

            public override int Msg(int msg, object param)
            {
                int rc = 0;

                switch (msg)
                {
                    // Only the left button selects: the press picks this key, and the release only
                    // reloads its values into the editors.
                    case SMsg.MOUSE_DOWN:
                        SMsgMouse msgMouse = (SMsgMouse)param;
                        if (msgMouse.Button == MouseButtons.Left)
                        {
                            this.MIDIVelocityUserControl.NoteOnOff(this, true);
                        }
                        break;

                    case SMsg.MOUSE_UP:
                        msgMouse = (SMsgMouse)param;
                        if (msgMouse.Button == MouseButtons.Left)
                        {
                            this.MIDIVelocityUserControl.NoteOnOff(this, false);
                        }
                        break;

                    case SMsg.MOUSE_OVER_ENTER:
                        msgMouse = (SMsgMouse)param;
                        // Shows the note name set in InsertNotes, anchored at the bottom centre of
                        // the key; Width >> 1 halves the width.
                        SSymbolManager.ShowToolTip(this, this.ToolTipText, 
                            new Point(this.Rect.Rectangle.Left + (this.Rect.Rectangle.Width >> 1), this.Rect.Rectangle.Bottom),
                            msgMouse.PaintDevice, 1000);
                        break;

                    case SMsg.MOUSE_OVER_RELEASE:
                        SSymbolManager.HideToolTip();
                        break;

                   default:
                        rc = base.Msg(msg, param);
                        break;
                }

                return rc;
            }
        }

        #region Members

        /// <summary>
        /// Indexed by MIDI key number. Each key symbol refers to its own entry, so edits made
        /// through the symbols change this array, and holders of the control can read it back.
        /// </summary>
        public SoundNoteVelocity[] NoteVelocities;
        /// <summary>
        /// The key whose values the editors show; null until the first click.
        /// </summary>
        private SSymbolNote CurrentSymbolNote;

        #endregion // Members
        #region Constructor

        public MIDIVelocityUserControl(SoundNoteVelocity[] noteVelocities) :
            base()
        {
            InitializeComponent();

            this.Text = "MIDI Notes Velocity";

            // The array must cover every index up to Note.LastMidiVisibleKey, since InsertNotes
            // reads the entry for each visible key.
            this.NoteVelocities = Utilities.DeepCopy.CopyAsXml<SoundNoteVelocity[]>(noteVelocities);

            this.InsertNotes();
        }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Layout is driven by the manager's client height. Example with an adjusted height of 84:
        /// keyHeigth 80, full-tone width round(80/8)=10, halfBorder 10&gt;&gt;3=1, half-tone
        /// half-width round(10*2/5)=4, half-tone height round(80/1.5)=53. A halftone is centred on
        /// x, the right edge of the preceding full tone, and spans x-3 to x+3, so it overlaps both
        /// neighbours; only full tones advance x.
        /// </summary>
        private void InsertNotes()
        {
            Rectangle cr = this.ControlManager.ClientRectangle;

            // Increase a bit the left-top corner.
            cr.X += 2;
            cr.Y += 2;
            cr.Height -= 4;

            int keyHeigth = cr.Height - 4;
            int fullToneWith = (int)Math.Round(keyHeigth / 8.0);
            int halfBorder = fullToneWith >> 3;
            int halfToneWith = (int)Math.Round(fullToneWith * 2.0 / 5.0);

            int halfToneHeigth = (int)Math.Round(keyHeigth / 1.5);

            int x = cr.Left;

            for (int key = Note.FirstMidiVisibleKey, indexNote = key; key <= Note.LastMidiVisibleKey; key++, indexNote++)
            {
                SSymbolNote symbol = new SSymbolNote();

                symbol.Create(false);

                symbol.MIDIVelocityUserControl = this;
                symbol.NoteVelocity = this.NoteVelocities[key];
                symbol.MidiNote = key;
                symbol.UpdateNote(false, false);
                symbol.ToolTipText = MIDI.Note.MidiNotes[key];

                // check if halftone
                if (MIDI.Note.IsHalftone(key))
                {
                    // A keyboard that starts on a halftone has no full tone to its left, so x is
                    // shifted right to keep that key inside the area.
                    if (key == Note.FirstMidiVisibleKey)
                    {
                        x += (halfToneWith - halfBorder);
                    }

                    symbol.Rect.Rectangle = Rectangle.FromLTRB(x - halfToneWith + halfBorder, cr.Top, x + halfToneWith - halfBorder, cr.Top + halfToneHeigth);
                    // Insert at end
                    this.ControlManager.SymbolManager.AddSymbol(symbol);
                }
                else
                {
                    symbol.Rect.Rectangle = Rectangle.FromLTRB(x, cr.Top, x + fullToneWith, cr.Top + keyHeigth);
                    x += fullToneWith;

                    // Insert at top (so the halftones can be shown over)
                    this.ControlManager.SymbolManager.AddSymbol(symbol);
                    this.ControlManager.SymbolManager.ChangeIndex(symbol, false);
                }
            }

            // Runs once, after all keys are added, so the scroll range covers the whole keyboard
            // width.
            this.ControlManager.SymbolManager.UpdateScroller();
        }

        /// <summary>
        /// Called with on=true on press and false on release; both paths reload the current note's
        /// values into the editors.
        /// </summary>
        public void NoteOnOff(SSymbolNote symbolNote, bool on)
        {
            if (on)
            {
                if (this.CurrentSymbolNote != null)
                {
                    this.CurrentSymbolNote.UpdateNote(false, true);
                }

                this.CurrentSymbolNote = symbolNote;

                this.CurrentSymbolNote.UpdateNote(true, true);

                // Filling this text enables panelValues through textBoxSelectedNotes_TextChanged.
                this.textBoxSelectedNotes.Text = this.CurrentSymbolNote.ToolTipText;
            }

            this.checkBoxEnabled.Checked = this.CurrentSymbolNote.NoteVelocity.Enable;
            // The handlers are called directly because assigning an unchanged Checked or Value
            // raises no event, yet the group enabling and the graph redraw must still follow the
            // new note. They also write the rounded values back into the note.
            this.checkBoxEnabled_CheckedChanged(null, System.EventArgs.Empty);

            // TrackBar.Value throws ArgumentOutOfRangeException outside its range, so stored
            // velocities must round into 0..127 and sensitivities into -100..100.
            this.trackBarVolume.Value = (int)Math.Round(this.CurrentSymbolNote.NoteVelocity.Velocity);
            this.trackBarVolume_ValueChanged(null, System.EventArgs.Empty);

            this.trackBarSensitivity.Value = (int)Math.Round(this.CurrentSymbolNote.NoteVelocity.Sensitivity);
            this.trackBarSensitivity_ValueChanged(null, System.EventArgs.Empty);
        }

        /// <summary>
        /// Casts every symbol in the manager to SSymbolNote, which holds because InsertNotes adds
        /// only keys. The current key keeps its selected fill.
        /// </summary>
        private void EnableAll(bool enable)
        {
            foreach (SSymbolNote symbolNote in this.ControlManager.SymbolManager.List)
            {
                symbolNote.NoteVelocity.Enable = enable;
                symbolNote.UpdateNote(symbolNote == this.CurrentSymbolNote, true);
            }

            // If this changes the state, CheckedChanged enables or disables the property group to
            // match.
            this.checkBoxEnabled.Checked = enable;
        }

        #endregion // Methods

        #region Events

        private void buttonEnableAll_Click(object sender, EventArgs e)
        {
            this.EnableAll(true);
        }

        private void buttonDisableAll_Click(object sender, EventArgs e)
        {
            this.EnableAll(false);
        }

        private void textBoxSelectedNotes_TextChanged(object sender, System.EventArgs e)
        {
            // Empty text means no key is selected, so the value editors stay locked.
            this.panelValues.Enabled = !string.IsNullOrEmpty(this.textBoxSelectedNotes.Text);
        }

        private void checkBoxEnabled_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.CurrentSymbolNote != null)
            {
                this.CurrentSymbolNote.NoteVelocity.Enable = this.checkBoxEnabled.Checked;
                this.CurrentSymbolNote.UpdateNote(true, true);
            }

            // A disabled note's volume and sensitivity cannot be edited.
            this.groupBoxProperties.Enabled = this.checkBoxEnabled.Checked;
        }

        private void trackBarSensitivity_ValueChanged(object sender, System.EventArgs e)
        {
            this.CurrentSymbolNote.NoteVelocity.Sensitivity = this.trackBarSensitivity.Value;
            // Each track bar and its up-down box set each other. The second assignment carries the
            // same value, and these controls raise ValueChanged only on a change, so the pair does
            // not loop.
            this.numericUpDownSensitivity.Value = this.trackBarSensitivity.Value;
            this.pictureBoxOutput.Invalidate();
        }

        private void numericUpDownSensitivity_ValueChanged(object sender, System.EventArgs e)
        {
            this.CurrentSymbolNote.NoteVelocity.Sensitivity = decimal.ToInt32(this.numericUpDownSensitivity.Value);
            this.trackBarSensitivity.Value = decimal.ToInt32(this.numericUpDownSensitivity.Value);
            this.pictureBoxOutput.Invalidate();
        }

        private void trackBarVolume_ValueChanged(object sender, System.EventArgs e)
        {
            this.CurrentSymbolNote.NoteVelocity.Velocity = this.trackBarVolume.Value;
            this.numericUpDownVolume.Value = this.trackBarVolume.Value;
            this.pictureBoxOutput.Invalidate();
        }

        private void numericUpDownVolume_ValueChanged(object sender, System.EventArgs e)
        {
            this.CurrentSymbolNote.NoteVelocity.Velocity = decimal.ToInt32(this.numericUpDownVolume.Value);
            this.trackBarVolume.Value = decimal.ToInt32(this.numericUpDownVolume.Value);
            this.pictureBoxOutput.Invalidate();
        }

        /// <summary>
        /// Copies only volume and sensitivity to every key. Enable flags stay as they are, so no
        /// key needs a redraw.
        /// </summary>
        private void buttonApplyToAllNotes_Click(object sender, EventArgs e)
        {
            foreach (SSymbolNote symbolNote in this.ControlManager.SymbolManager.List)
            {
                symbolNote.NoteVelocity.Sensitivity = decimal.ToInt32(this.numericUpDownSensitivity.Value);
                symbolNote.NoteVelocity.Velocity = decimal.ToInt32(this.numericUpDownVolume.Value);
            }
        }

        /// <summary>
        /// Draws the values as bottom-aligned bars scaled so that 127 fills the height. With a
        /// 395x67 box the inner rectangle is 393x65; 127 values give columns about 3.09 wide, and
        /// value 64 gives a bar 65*64/127≈32.8 high starting at y≈33.2.
        /// </summary>
        private void PaintPictureBox(PictureBox pictureBox, PaintEventArgs e, int[] values, Color color) 
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                Rectangle r = pictureBox.ClientRectangle;
                r.Inflate(-1, -1);

                float columnWidth = (float)r.Width / (float)values.Length;
                float x = 0;
                float w = columnWidth;

                foreach (int value in values)
                {
                    float h = r.Height * (value / 127.0f);
                    e.Graphics.FillRectangle(brush, x, r.Height - h + 1, w, h);
                    x += columnWidth;
                }
            }
        }

        private void pictureBoxInput_Paint(object sender, PaintEventArgs e)
        {
            // The input graph is the identity ramp from 0 up to 126 and serves as the reference
            // for the output graph.
            int[] values = new int[127];

            for (int i = 0; i < values.Length; i++)
            {
                values[i] = i;
            }

            this.PaintPictureBox(this.pictureBoxInput, e, values, Color.DodgerBlue);
        }

        private void pictureBoxOutput_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn until a key is selected.
            if (this.CurrentSymbolNote != null)
            {
                int[] values = new int[127];

                for (int i = 0; i < values.Length; i++)
                {
                    byte value = (byte)i;

                    // Calculate rewrites the byte in place, so values ends up holding the note's
                    // response to each input velocity.
                    this.CurrentSymbolNote.NoteVelocity.Calculate(ref value);

                    values[i] = (int)value;
                }

                this.PaintPictureBox(this.pictureBoxOutput, e, values, Color.RoyalBlue);
            }
        }

        #endregion
    }
}
