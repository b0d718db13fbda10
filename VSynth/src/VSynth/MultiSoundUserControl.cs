/*
 * Shows one sound of a multi-sound setup as a title label over a settings panel and keeps both in
 * step with a MultiSoundModule in both directions. Create must run once with the module: it
 * subscribes to module events so that module changes redraw the panel, and it wires panel
 * callbacks so that user edits write back to the module and mark the parent container's module as
 * changed. The parent MultiSoundsUserControl is found by walking up the control tree, so edits
 * assume the control already sits inside one. Selection is shown by the title's color and font,
 * and selecting raises EventSelected and takes focus.
 */
namespace VSynth {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Events;
    using SymbolLib;
    using Utilities;
    using VSynth.Sound;

    public class MultiSoundUserControl : UserControl {
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.labelTitle = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelSettings = new SoundSettingsControl();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.labelTitle.Size = new System.Drawing.Size(471, 17);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Name des Sounds";
            this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.all_MouseDown);
            // 
            // panelSettings
            // 
            this.panelSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSettings.Location = new System.Drawing.Point(0, 17);
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Size = new System.Drawing.Size(471, 30);
            this.panelSettings.TabIndex = 1;
            this.panelSettings.MouseDown += new System.Windows.Forms.MouseEventHandler(this.all_MouseDown);
            // 
            // MultiSoundUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelSettings);
            this.Controls.Add(this.labelTitle);
            this.Name = "MultiSoundUserControl";
            this.Size = new System.Drawing.Size(471, 47);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.all_MouseDown);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Searched on every access rather than cached. The edit handlers below dereference it, so
        /// they need this control to be placed inside a MultiSoundsUserControl.
        /// </summary>
        MultiSoundsUserControl MultiSoundsUserControl { get { return Utilities.Forms.FindParentControl<MultiSoundsUserControl>(this) as MultiSoundsUserControl; } }

        public MultiSoundModule MultiSoundModule;
        private System.ComponentModel.IContainer components;
        private Label labelTitle;
        private ToolTip toolTip;
        private SoundSettingsControl panelSettings;
        /// <summary>
        /// Raised from the Selected setter with the state that was just set.
        /// </summary>
        public Events.Action<MultiSoundUserControl, bool> EventSelected;

        public MultiSoundUserControl() {
            this.InitializeComponent();
            // Runs after InitializeComponent because panelSettings only exists from that point on.
            this.panelSettings.CreateMultiSoundSymbols();
        }

        void OnNameChange(MultiSoundModule sender, string name) {
            this.labelTitle.Text = name;
            // A rename of the module also counts as an unsaved change of the whole multi-sound
            // module.
            MultiSoundsUserControl.MultiSoundModule.Changed = true;
        }

        void EventHandler_Mute(MultiSoundModule sender, bool mute) {
            // Reads the module's current Mute rather than the mute argument. A muted sound shows
            // red, and the tooltip names the action a click would take.
            this.panelSettings.MuteButton.SetImage(MultiSoundModule.Mute ? Properties.Resources.ledRedImage : Properties.Resources.ledGreenImage, false);
            this.panelSettings.MuteButton.ToolTipText = MultiSoundModule.Mute ? "Power On" : "Power Off";
            this.panelSettings.MuteButton.Invalidate();
        }

        /// <summary>
        /// Returns 0 for every message.
        /// </summary>
        int MuteStripButton_Click(SSymbol sender, int msg, object param) {
            switch (msg) {
                // Only SMsg.BUTTON toggles power. Other messages are ignored.
                case SMsg.BUTTON: {
                        MultiSoundModule.Mute = !MultiSoundModule.Mute;
                        // Refreshes the button directly so the LED matches the toggled state at
                        // once.
                        EventHandler_Mute(MultiSoundModule, MultiSoundModule.Mute);
                        MultiSoundsUserControl.MultiSoundModule.Changed = true;
                    }
                    break;
            }
            return 0;
        }

        void OnVolumeChange(MultiSoundModule multiSoundModule, double volume) {
            this.panelSettings.VolumeFader.ValueMinMaxRange.Value = volume;
        }

        void OnVolumeFaderChangePanel(ValueMinMaxRange.ChangeTypes changeType) {
            // Only VALUE changes reach the module; any other change type of the range is ignored.
            if (changeType == ValueMinMaxRange.ChangeTypes.VALUE) {
                MultiSoundModule.Volume = this.panelSettings.VolumeFader.ValueMinMaxRange.Value;
                MultiSoundsUserControl.MultiSoundModule.Changed = true;
            }
        }

        void OnTuneChangePanel(int tune) {
            MultiSoundModule.TuneMidiNoteTable = tune;
            MultiSoundsUserControl.MultiSoundModule.Changed = true;
        }

        void OnTuneChangeSoundModule(object sender, EventArgs e) {
            this.panelSettings.SetTuneButtonText(MultiSoundModule.TuneMidiNoteTable);
            MultiSoundsUserControl.MultiSoundModule.Changed = true;
            // A coarse tune change also refreshes the parent's button status, besides the tune
            // button text.
            this.MultiSoundsUserControl.UpdateButtonStatus();
        }

        void OnTuneFineChange(MultiSoundModule multiSoundModule, double tune) {
            this.panelSettings.TuneFader.ValueMinMaxRange.Value = tune;
        }

        void TuneFine_SliderChange(ValueMinMaxRange.ChangeTypes changeType) {
            if (changeType == ValueMinMaxRange.ChangeTypes.VALUE) {
                MultiSoundModule.TuneFineMidiNoteTable = this.panelSettings.TuneFader.ValueMinMaxRange.Value;
                MultiSoundsUserControl.MultiSoundModule.Changed = true;
            }
        }

        int PresetComboBox_SelectedIndexChanged(SSymbol sender, int msg, object param) {
            switch (msg) {
                case SMsg.SELECTED_INDEX_CHANGED:
                    int idx = this.panelSettings.PresetSelection.SelectedIndex;
                    // Each item's Tag holds the preset number, so the list position is mapped to
                    // it. For example, index 2 with Tag 5 selects preset 5, while -1 (no
                    // selection) is passed on unchanged.
                    idx = idx != -1 ? (int)this.panelSettings.PresetSelection.Items[idx].Tag : idx;
                    MultiSoundModule.SoundModuleSelectedPreset = idx;
                    MultiSoundsUserControl.MultiSoundModule.Changed = true;
                    break;
            }
            return 0;
        }

        void OnPresetSelectChange(int preset) {
            // Reverse of the Tag mapping: it turns a preset number back into a list position.
            this.panelSettings.PresetSelection.SelectedIndex = this.panelSettings.GetPresetIndexFromPreset(preset);
        }

        public void UpdateSoundModuleState() {
            // A null sound module means loading failed. The panel is then disabled and the title
            // shows the file path in dark red instead of the name.
            if (MultiSoundModule.GetSoundModule() != null) {
                // Enable/Disable Controls
                this.panelSettings.Enabled = true;
                this.panelSettings.backColor = SoundSettingsControl.DefBackColor;
                this.panelSettings.frontColor = SoundSettingsControl.DefFrontColor;

                // Label/ToolTip Text
                this.labelTitle.ForeColor = SystemColors.ControlText;
                this.labelTitle.Text = this.MultiSoundModule.Name;
                this.toolTip.SetToolTip(labelTitle, this.MultiSoundModule.AbsoluteFileName);
            } else {
                // Enable/Disable Controls
                this.panelSettings.Enabled = false;

                // Label/ToolTip Text
                this.labelTitle.ForeColor = Color.DarkRed;
                this.labelTitle.Text = "Error Load: " + this.MultiSoundModule.AbsoluteFileName;
                // Clears every tooltip of this ToolTip component; only the title's is set in this
                // class.
                this.toolTip.RemoveAll();
            }
        }

        public void Create(MultiSoundModule multiSoundModule) {
            this.MultiSoundModule = multiSoundModule;

            // Name Change
            this.MultiSoundModule.OnNameChange += OnNameChange;

            // Mute Change
            this.MultiSoundModule.OnMuteChange += EventHandler_Mute;
            // Sets the LED once from the current state before any click can arrive.
            this.EventHandler_Mute(MultiSoundModule, MultiSoundModule.Mute);
            this.panelSettings.MuteButton.OnMsgCallback += MuteStripButton_Click;

            // Volume Change
            MultiSoundModule.OnVolumeChange += OnVolumeChange;
            // The fader handler is detached while the initial volume is loaded, so loading doesn't
            // write back or set Changed. The -= also keeps a second Create from adding it twice.
            this.panelSettings.VolumeFader.ValueMinMaxRange.OnChange -= this.OnVolumeFaderChangePanel;
            this.panelSettings.VolumeFader.ValueMinMaxRange.Value = multiSoundModule.Volume;
            this.panelSettings.VolumeFader.ValueMinMaxRange.OnChange += this.OnVolumeFaderChangePanel;

            // Preset Change
            Presets presets = MultiSoundModule.SoundModulePresets;
            if (presets != null) {
                // Same guard for the preset list: filling it and setting the initial selection
                // must not be reported as a user choice.
                this.panelSettings.PresetSelection.OnMsgCallback -= PresetComboBox_SelectedIndexChanged;
                {
                    this.panelSettings.FillPreset(presets);
                    this.panelSettings.PresetSelection.SelectedIndex = panelSettings.GetPresetIndexFromPreset(presets.SelectedIndex);
                }
                this.panelSettings.PresetSelection.OnMsgCallback += PresetComboBox_SelectedIndexChanged;
                // Subscribed only when the module has presets; without them the preset list is
                // left unfilled.
                presets.OnPresetSelect += OnPresetSelectChange;
            }
            // Tune Change
            MultiSoundModule.OnTuneChange += OnTuneChangeSoundModule;
            MultiSoundModule.OnTuneFineChange += OnTuneFineChange;
            // Initial tune values are set before the panel handlers are attached below, so they
            // don't mark the module as changed.
            this.panelSettings.SetTuneButtonText(MultiSoundModule.TuneMidiNoteTable);
            this.panelSettings.TuneFader.ValueMinMaxRange.Value = MultiSoundModule.TuneFineMidiNoteTable;
            this.panelSettings.TuneChange += OnTuneChangePanel;
            this.panelSettings.TuneFader.ValueMinMaxRange.OnChange += TuneFine_SliderChange;
            // Panel
            UpdateSoundModuleState();
        }

        /// <summary>
        /// The selection state is kept only as the title's back color. The getter compares against
        /// ActiveCaption, so the setter must use exactly these colors.
        /// </summary>
        public bool Selected {
            get { return this.labelTitle.BackColor == SystemColors.ActiveCaption; }
            set {
                if (value) {
                    this.labelTitle.BackColor = SystemColors.ActiveCaption;
                    // Builds a new Font from the current one, changing only its style.
                    this.labelTitle.Font = new Font(this.labelTitle.Font, FontStyle.Bold);
                } else {
                    this.labelTitle.BackColor = SystemColors.GradientInactiveCaption;
                    this.labelTitle.Font = new Font(this.labelTitle.Font, FontStyle.Regular);
                }
                // May apply the border now or postpone it to idle time while a mouse button is
                // held.
                this.ShowBorderIdle(this, EventArgs.Empty);
                if (this.labelTitle.BackColor == SystemColors.ActiveCaption) {
                    // Only a selected control takes focus. Focus causes OnEnter, which sets
                    // Selected true again.
                    this.Focus();
                }
                if (this.EventSelected != null) {
                    // Passes the state read back from the title color, which is the value just
                    // set.
                    this.EventSelected(this, Selected);
                }
            }
        }

        /// <summary>
        /// Gives the title the border of the selection. Under Mono a new border style recreates the
        /// title's window, and a press on the title would lose its release: while a button is down
        /// the border waits for the next idle time.
        /// </summary>
        private void ShowBorderIdle(object sender, EventArgs e) {
            // Unsubscribing first means at most one idle subscription is pending, however many
            // times this runs.
            Application.Idle -= this.ShowBorderIdle;
            if (Control.MouseButtons == MouseButtons.None) {
                this.labelTitle.BorderStyle = this.Selected ? BorderStyle.Fixed3D : BorderStyle.None;
            } else {
                Application.Idle += this.ShowBorderIdle;
            }
        }

        protected override void OnEnter(EventArgs e) {
            // Gaining focus by any route (click, Tab or code) selects this control.
            this.Selected = true;
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e) {
            // Leaving doesn't clear Selected here; the title keeps its selected look.
            base.OnLeave(e);
        }

        private void all_MouseDown(object sender, MouseEventArgs e) {
            // Shared by the title, the panel and the control itself. A press anywhere selects the
            // control through focus and OnEnter.
            this.Select();
        }
    }
}
