/*
 * Shows a clickable piano keyboard for choosing which MIDI notes are recorded, and reports the
 * enabled set back through Notes. The constructor places one SSymbolNote per key in
 * ControlManager's symbol manager, each enabled if its note is in the passed list. A left click on
 * a key reaches NoteOnOff through SSymbolNote.Msg. NoteOnOff moves the highlight to that key,
 * shows its name in the read-only text box and syncs the check box. Ticking the check box then
 * writes back to the highlighted key, and the two buttons set every key at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace SymbolLib {
    /// <summary>
    /// Piano keyboard where each key marks whether its MIDI note is recorded. Keys are built once
    /// in the constructor, so later resizing does not move them.
    /// </summary>
    public class RecordNoteUserControl : BaseLib.BaseUserControl {
        /// <summary>
        /// Builds a new ascending list of enabled notes on every read, whatever order the notes
        /// were passed in.
        /// </summary>
        public List<int> Notes {
            get {
                List<int> notes = new List<int>();
                // Reads the keys' current IsEnabled flags, so it reflects every click and button
                // press made so far.
                foreach (SSymbolNote symbolNote in ControlManager.SymbolManager.List) {
                    if (symbolNote.IsEnabled) notes.Add(symbolNote.MidiNote);
                }
                notes.Sort();
                return notes;
            }
        }
        /// <summary>
        /// Key that is currently highlighted. It is null until the first left-button down, and
        /// until then checkBoxEnabled_CheckedChanged changes nothing.
        /// </summary>
        SSymbolNote CurrentSymbolNote;
        private System.ComponentModel.IContainer components;
        private Button buttonEnableAll;
        private CheckBox checkBoxEnabled;
        /// <summary>
        /// Owns the key symbols, and its SymbolManager.List is the single store that Notes and
        /// EnableAll iterate.
        /// </summary>
        private SymbolControlManager ControlManager;
        private Button buttonDisableAll;
        private Panel panelClient;
        private Panel panelTop;
        private Panel panelButtons;
        private TextBox textBoxSelectedNotes;
        private Label labelSelectedNotes;

        public RecordNoteUserControl(List<int> notes) {
            InitializeComponent();
            Text = "Record Notes";
            // InsertNotes must run after InitializeComponent, because it reads ControlManager's
            // size to work out the key geometry.
            InsertNotes(notes);            
        }

        private void InsertNotes(List<int> notes) {
            // The key area is inset by 2px at the left and top, and its height is shortened by
            // 4px.
            Rectangle rect = ControlManager.ClientRectangle;
            rect.X += 2;
            rect.Y += 2;
            rect.Height -= 4;
            int height = rect.Height - 4;
            // Key geometry from the client height. With ClientRectangle height 94: height = 86,
            // white width d = 11, e = 1, w = 4, black key height h = 57. A black key spans 2*(w-e)
            // = 6px.
            int d = (int)Math.Round(height / 8d);
            int e = d >> 3;
            int w = (int)Math.Round(d * 2 / 5d);
            int h = (int)Math.Round(height / 1.5);

            int left = rect.Left;

            // One key per note from 21 to 127 inclusive, 107 keys. Values in notes outside this
            // range are ignored.
            int start_note = 21;
            int end_note = 127;            

            // notes must not be null, since FindIndex is called on it for every key. Duplicate
            // values in it have no extra effect.
            for (int n = start_note; n <= end_note; n++) {
                SSymbolNote symbol_note = new SSymbolNote();
                symbol_note.Create(false);
                symbol_note.RecordNoteUserControl = this;
                symbol_note.MidiNote = n;
                symbol_note.IsEnabled = (notes.FindIndex(x => x == n) != -1);                
                // Draws the key plain and without repainting, because the key has not been added
                // to the manager yet.
                symbol_note.UpdateNote(false,false);
                // Indexed by note number up to 127; the same text later appears in
                // textBoxSelectedNotes.
                symbol_note.ToolTipText = MIDI.Note.MidiNotes[n];

                if (MIDI.Note.IsHalftone(n)) {
                    // A black first key would start left of the keyboard, so left is shifted right
                    // first.
                    if (n == start_note) left += w - e;
                    // Centred on the edge of the previous white key. left is not advanced, so
                    // black keys take no width.
                    symbol_note.Rect.Rectangle = Rectangle.FromLTRB(left - w + e, rect.Top, left + w - e, rect.Top + h);
                    ControlManager.SymbolManager.AddSymbol(symbol_note);
                } else {
                    symbol_note.Rect.Rectangle = Rectangle.FromLTRB(left, rect.Top, left + d, rect.Top + height);
                    // Only white keys advance left, so the keyboard width is d times the number of
                    // white keys.
                    left += d;
                    ControlManager.SymbolManager.AddSymbol(symbol_note);
                    ControlManager.SymbolManager.ChangeIndex(symbol_note, false);
                }                
            }
            // Called once after all keys are added, so the scroll range covers the whole keyboard.
            ControlManager.SymbolManager.UpdateScroller();
        }

        /// <summary>
        /// on is true on left-button down and false on left-button up.
        /// </summary>
        public void NoteOnOff(SSymbolNote symbolNote,bool on) {
            if (on) {
                // Clicking the same key again first clears its highlight and then sets it back.
                if (CurrentSymbolNote != null) CurrentSymbolNote.UpdateNote(false, true);
                CurrentSymbolNote = symbolNote;
                CurrentSymbolNote.UpdateNote(true, true);
                // This raises textBoxSelectedNotes_TextChanged, which enables the check box.
                textBoxSelectedNotes.Text = CurrentSymbolNote.ToolTipText;
            }
            // Setting Checked to its current value raises no CheckedChanged. The explicit call
            // below always reapplies the highlighted look. On mouse up this only re-syncs the
            // check box.
            checkBoxEnabled.Checked = CurrentSymbolNote.IsEnabled;
            // A null sender is passed, and the handler does not read it.
            checkBoxEnabled_CheckedChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Every key gets the new flag, and only the highlighted key keeps its highlighted look
        /// when it is redrawn.
        /// </summary>
        private void EnableAll(bool enable) {
            foreach (SSymbolNote symbolNote in ControlManager.SymbolManager.List) {
                symbolNote.IsEnabled = enable;
                symbolNote.UpdateNote((symbolNote == CurrentSymbolNote), true);
            }
            // Raises CheckedChanged, which writes the same value back to the highlighted note.
            checkBoxEnabled.Checked = enable;
        }

        private void buttonEnableAll_Click(object sender, EventArgs e) {
            EnableAll(true);
        }

        private void buttonDisableAll_Click(object sender, EventArgs e) {
            EnableAll(false);
        }

        private void textBoxSelectedNotes_TextChanged(object sender, EventArgs e) {
            // textBoxSelectedNotes is read-only and set only by NoteOnOff, so the check box is
            // enabled once a note has been clicked.
            checkBoxEnabled.Enabled = !string.IsNullOrEmpty(textBoxSelectedNotes.Text);
        }

        /// <summary>
        /// Runs both for user clicks and for code that sets Checked. It only changes the
        /// highlighted key.
        /// </summary>
        private void checkBoxEnabled_CheckedChanged(object sender, EventArgs e) {
            if (CurrentSymbolNote != null) {
                CurrentSymbolNote.IsEnabled = checkBoxEnabled.Checked;
                CurrentSymbolNote.UpdateNote(true, true);
            }
        }

        #region Designer-Code
        /// <summary>
        /// Disposes the designer's components container, then lets the base class release the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.buttonEnableAll = new System.Windows.Forms.Button();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.ControlManager = new SymbolLib.SymbolControlManager();
            this.buttonDisableAll = new System.Windows.Forms.Button();
            this.panelClient = new System.Windows.Forms.Panel();
            this.textBoxSelectedNotes = new System.Windows.Forms.TextBox();
            this.labelSelectedNotes = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelClient.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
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
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Location = new System.Drawing.Point(216, 9);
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
            this.ControlManager.Size = new System.Drawing.Size(721, 96);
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
            this.panelClient.Controls.Add(this.checkBoxEnabled);
            this.panelClient.Controls.Add(this.textBoxSelectedNotes);
            this.panelClient.Controls.Add(this.labelSelectedNotes);
            this.panelClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClient.Location = new System.Drawing.Point(2, 128);
            this.panelClient.Name = "panelClient";
            this.panelClient.Size = new System.Drawing.Size(721, 32);
            this.panelClient.TabIndex = 38;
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
            this.panelTop.Size = new System.Drawing.Size(721, 126);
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
            this.panelButtons.Size = new System.Drawing.Size(721, 30);
            this.panelButtons.TabIndex = 40;
            // 
            // RecordNoteUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.panelTop);
            this.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.Name = "RecordNoteUserControl";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(725, 162);
            this.panelClient.ResumeLayout(false);
            this.panelClient.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region SSymbolNote
        /// <summary>
        /// One piano key drawn as a framed rectangle. It holds its note number and enabled flag and
        /// forwards left clicks to its owning control.
        /// </summary>
        public class SSymbolNote : SSymbolRectFrame {
            public int MidiNote = 0;
            public bool IsEnabled = false;
            /// <summary>
            /// Set in InsertNotes, and it must be set before any mouse message arrives, since Msg
            /// calls through it.
            /// </summary>
            public RecordNoteUserControl RecordNoteUserControl;
            /// <summary>
            /// noteOn draws the highlighted look with a gradient. The outline shows IsEnabled:
            /// disabled keys get a red outline two pixels thick.
            /// </summary>
            public void UpdateNote(bool noteOn,bool invalidate) {
                bool h = MIDI.Note.IsHalftone(MidiNote);
                if (noteOn) {
                    ShowGradient = true;
                    // Highlighted black keys use a dark gray fill, while white keys keep a white
                    // fill and get a silver front color.
                    PropBackColor = h ? Color.DarkGray : Color.White;
                    PropFrontColor = h ? Color.DimGray : Color.Silver;
                } else {
                    ShowGradient = false;
                    PropBackColor = h ? Color.Black : Color.White;
                }
                if (IsEnabled) {
                    PropTopLeftColor = Color.LightGray;
                    PropBottomRightColor = Color.Gray;
                    ThickOutline = 1;
                } else {
                    PropTopLeftColor = Color.Coral;
                    PropBottomRightColor = Color.Red;
                    ThickOutline = 2;
                }
                if (invalidate) Invalidate();
            }
            /// <summary>
            /// Left-button down and up go to the owning control and return 0. All other messages
            /// are passed to the base class.
            /// </summary>
            public override int Msg(int msg, object param) {
                const int result_std = 0;
                int result = result_std;
                // MOUSE_DOWN and MOUSE_UP with any button other than left also return 0 and never
                // reach base.Msg.
                switch (msg) {
                    case SMsg.MOUSE_DOWN:
                        SMsgMouse msg_mouse_down = (SMsgMouse)param;
                        if (msg_mouse_down.Button == MouseButtons.Left) {
                            RecordNoteUserControl.NoteOnOff(this, true);                            
                        }
                        break;
                    case SMsg.MOUSE_UP:
                        SMsgMouse msg_mouse_up = (SMsgMouse)param;
                        if (msg_mouse_up.Button == MouseButtons.Left) {
                            // On release the highlight stays on the key; this call only re-syncs
                            // the check box.
                            RecordNoteUserControl.NoteOnOff(this, false);
                        }                        
                        break;
                    default:
                        result = base.Msg(msg, param);
                        break;
                }
                return result;
            }
        }
        #endregion
    }
}
