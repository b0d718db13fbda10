/*
 * Hosts a multi-sound document: a preset panel, a header with global settings and an on-screen
 * keyboard, and a vertical stack of per-sound controls. Create binds the control to a
 * MultiSoundModules instance, loads its values into the UI and subscribes to its events. After
 * that, most user actions change the model, and the model's add, remove, index, preset, mute and
 * MIDI channel events update the UI. List edits therefore go through MultiSoundModule rather than
 * panelSounds. Many handlers set Changed, which Save checks before a close to prompt the user.
 * Create must run before any handler, since the handlers dereference MultiSoundModule.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using VSynth.Sound;
using Events;
using System.Drawing;
using MIDI;
using SymbolLib;

namespace VSynth
{
    public partial class MultiSoundsUserControl : UserControl, IMidiMessage
    {
        /// <summary>
        /// Message codes compared inside SSymbol callbacks: button handlers act only on
        /// MessageButton and combo handlers only on MessageComboBox; every other message returns 0
        /// with no effect.
        /// </summary>
        private const int MessageButton = 848;
        private const int MessageComboBox = 866;

        public MultiSoundsUserControl()
        {
            InitializeComponent();
            // The Up and Down arrows are painted at runtime at 13x13 pixels because the designer
            // leaves their Image unset.
            Size arrowSize = new Size(13, 13);
            buttonUp.Image = Utilities.GraphicPaint.CreateArrowUpDown(arrowSize, true);
            buttonDown.Image = Utilities.GraphicPaint.CreateArrowUpDown(arrowSize, false);

            // The receiver is created here because UpdateButtonStatus and KeyboardButton_Click
            // call _ActionReceiver.UpdateStates.
            _ActionReceiver = new MultiSoundsUserControl.ActionReceiver(this);

            panelSettings.CreateGlobalMultiSoundSymbols();
            panelSettings.backColor = Color.DarkGray;
            panelSettings.MuteButton.OnMsgCallback += MuteStripButton_Click;
            panelSettings.VolumeButton.OnMsgCallback += buttonVolume_Click;

            panelSettings.TuneChange += tuneButtonChange;
            panelSettings.TuneButtonMinus.OnMsgCallback += TuneMinus;
            panelSettings.TuneButtonPlus.OnMsgCallback += TunePlus;

            panelSettings.MidiChannelChange += midiChannelButtonChange;

            panelPreset.MIDIProgramChangeToolStripMenuItem.Click += MIDIProgramChangeToolStripMenuItem_Click;
            panelPreset.PinToolStripButton.Click += new EventHandler(panelPreset_PinInSound);
            panelSettings.PresetButton.OnMsgCallback += PresetPropertyButton_Click;

            panelSettings.KeyboardButton.OnMsgCallback += KeyboardButton_Click;

        }

        public void Create(MultiSoundModules multiSound)
        {
            MultiSoundModule = multiSound;

            MultiSoundModule.OnIndexChange += OnIndexChange;
            MultiSoundModule.OnChanged += OnChanged;
            MultiSoundModule.OnAdd += OnAddSound;
            MultiSoundModule.OnRemove += OnRemoveSound;
            MultiSoundModule.OnMuteChange += EventHandler_Mute;
            // Called once directly so the mute LED and tooltip match the current Mute value right
            // away, not only when the event next fires.
            EventHandler_Mute(MultiSoundModule, MultiSoundModule.Mute);

            //
            // Initialize Control
            //

            MultiSoundModule.OnVolumeChange += VolumeMultiSoundModule;

            // Create VoicesCount control
            panelSettings.VoicesCount.SelectedIndex = multiSound.Voices - 1;
            // The combo index is the voice count minus one: Voices 4 selects index 3, and
            // VoiceComboBox_SelectedIndexChanged adds the 1 back.
            panelSettings.VoicesCount.OnMsgCallback += VoiceComboBox_SelectedIndexChanged;

            // Create VolumeControl
            panelSettings.VolumeFader.ValueMinMaxRange.OnChange -= Volume_SliderChange;
            // The OnChange handler is detached just before loading value and maximum, then
            // reattached, so these initial assignments are not written back to the module as if
            // the user had moved the fader.
            panelSettings.VolumeFader.ValueMinMaxRange.Value = MultiSoundModule.Volume;
            panelSettings.VolumeFader.ValueMinMaxRange.Maximum = MultiSoundModule.VolumeRange;
            panelSettings.VolumeFader.ValueMinMaxRange.OnChange += Volume_SliderChange;

            // The tune value is set before its handler is attached, so loading it does not set
            // Changed through TuneFine_SliderChange.
            panelSettings.TuneFader.ValueMinMaxRange.Value = MultiSoundModule.TuneFineMidiNoteTable;
            panelSettings.TuneFader.ValueMinMaxRange.OnChange += TuneFine_SliderChange;

            // Create PresetEditor
            panelPreset.MIDIProgramChangeToolStripMenuItem.Checked = MultiSoundModule.MIDIProgramChangeEnable;
            // The preset panel and PresetComboBox_SelectedIndexChanged both record actions in this
            // same ActionManager.
            panelPreset.ActionManager = ActionManager;
            panelPreset.Presets = MultiSoundModule.Presets;
            MultiSoundModule.Presets.OnPresetSelect += OnPresetSelect;
            MultiSoundModule.Presets.OnPresetIndex += OnPresetIndex;
            MultiSoundModule.Presets.OnPresetRename += OnPresetRename;
            ShowPreset();


            // Create MIDI
            panelSettings.SetMidiChannelButtonText(MultiSoundModule.MidiChannel);
            MultiSoundModule.OnMidiChannelChange += EventHandler_MidiChannel;

            // The keyboard note display is subscribed only while the keyboard is shown;
            // KeyboardButton_Click adds or removes the same handler when the state toggles.
            if (MultiSoundModule.KeyboardShow)
                MultiSoundModule.MidiShortMessageHandler += OnMidiInMessageSoundModule;
            // When hidden, the header is locked to the settings panel height; when shown, the
            // stored KeyboardHeight is used and the splitter can be dragged.
            splitContainerHeadSounds.IsSplitterFixed = !MultiSoundModule.KeyboardShow;
            splitContainerHeadSounds.SplitterDistance = MultiSoundModule.KeyboardShow ? MultiSoundModule.KeyboardHeight : panelSettings.Height;
            // Attached after the splitter distance is set, so this initial positioning does not
            // overwrite KeyboardHeight or set Changed.
            splitContainerHeadSounds.SplitterMoved += splitContainerHeadSounds_SplitterMoved;

            //
            // Create SoundModules
            //
            foreach (MultiSoundModule s in MultiSoundModule.SoundModules)
                OnAddSound(s, panelSounds.Controls.Count);

            // The loop above appends each existing module at index Count, so the controls keep the
            // model's order.
            UpdateButtonStatus();

            KeyboardSymbolManager.UpdateValues(MultiSoundModule.Range, MultiSoundModule.KeyWidth, MultiSoundModule.Slide);
            // Notes played on the on-screen keyboard are sent into the module through this
            // reference.
            KeyboardSymbolManager.MidiInMessage = MultiSoundModule;

            // No sound is created while muted.
            if (!MultiSoundModule.Mute)
                MultiSoundModule.CreateSound(false);
        }

        public void Closed(object sender, FormClosedEventArgs e)
        {
            // Each sound is closed, then the main form's property grid is given null so it no
            // longer shows this document's properties.
            MultiSoundModule.SoundModules.ForEach((s) => { s.Close(); });
            Program.MainForm.SetProperty(null);
        }

        public void Closing(object sender, FormClosingEventArgs e)
        {
            // Keeps the form open when Save returns false, that is when the user chose Cancel.
            if (!Save())
                e.Cancel = true;
       }

        public bool Save()
        {
            bool ret = true;
            // No prompt appears when nothing changed or the whole application is exiting; in those
            // cases Save returns true.
            if (MultiSoundModule.Changed && !Program.MainForm.ApplicationExit)
            {
                DialogResult dr;
                dr = MessageBox.Show(Program.MainForm, "Save changes for \"" + MultiSoundModule.FileName + "\" ?", Application.ProductName,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                // The module's own Save returns a DialogResult. Cancel from it also blocks the
                // close, and answering No returns true without saving.
                if (dr == DialogResult.Yes)
                    dr = MultiSoundModule.Save(false);
                if (dr == DialogResult.Cancel)
                    ret = false;
            }
            return ret;
        }

        private void EventHandler_Mute(ISound sender, bool mute)
        {
            panelSettings.MuteButton.SetImage(mute ? Properties.Resources.ledRedImage : Properties.Resources.ledGreenImage, false);
            panelSettings.MuteButton.ToolTipText = mute ? "Power On" : "Power Off";
            panelSettings.MuteButton.Invalidate();
        }

        int MuteStripButton_Click(SymbolLib.SSymbol sender, int msg, object param)
        {
            if (msg == MessageButton)
            {
                MultiSoundModule.Mute = !MultiSoundModule.Mute;
            }
            return 0;
        }

        int buttonVolume_Click(SymbolLib.SSymbol sender, int msg, object param)
        {
            if (msg == MessageButton)
            {
                // The range is edited on a local copy and written back only when the dialog
                // reports success.
                double vol = MultiSoundModule.VolumeRange;
                if (panelSettings.ShowVolumeRangeDialog(ref vol))
                    MultiSoundModule.VolumeRange = vol;
            }
            return 0;
        }

        private void VolumeMultiSoundModule(object sender, EventArgs e)
        {
            MultiSoundModule.Changed = true;
        }

        private void Volume_SliderChange(SymbolLib.ValueMinMaxRange.ChangeTypes changeType)
        {
            // Only value changes are applied; other change types from the slider are ignored.
            if (changeType == SymbolLib.ValueMinMaxRange.ChangeTypes.VALUE)
                MultiSoundModule.Volume = panelSettings.VolumeFader.ValueMinMaxRange.Value;
         }

        int VoiceComboBox_SelectedIndexChanged(SymbolLib.SSymbol sender, int msg, object param)
        {
            if (msg == MessageComboBox)
            {
                // Inverse of the mapping in Create: index 0 means one voice.
                int value = panelSettings.VoicesCount.SelectedIndex + 1;
                MultiSoundModule.Voices = value;
                MultiSoundModule.Changed = true;
            }
            return 0;
        }

        void tuneButtonChange(int channel)
        {
            // Each sound's note table is raised by one whatever channel is passed in; button
            // limits are not refreshed here, unlike TunePlus.
            MultiSoundModule.SoundModules.ForEach((s) => { s.TuneMidiNoteTable += 1; });
        }

        private void TuneFine_SliderChange(SymbolLib.ValueMinMaxRange.ChangeTypes changeType)
        {
            if (changeType == SymbolLib.ValueMinMaxRange.ChangeTypes.VALUE)
            {
                MultiSoundModule.TuneFineMidiNoteTable = panelSettings.TuneFader.ValueMinMaxRange.Value;
                MultiSoundModule.Changed = true;
            }
        }

        int TuneMinus(SymbolLib.SSymbol sender, int msg, object param)
        {
            if (msg == MessageButton)
            {
                MultiSoundModule.TuneMidiNoteTable--;
                // The buttons are refreshed because the ±12 limits in UpdateButtonStatus depend on
                // the sounds' tune values.
                UpdateButtonStatus();
            }
            return 0;
        }

        int TunePlus(SymbolLib.SSymbol sender, int msg, object param)
        {
            if (msg == MessageButton)
            {
                MultiSoundModule.TuneMidiNoteTable++;
                UpdateButtonStatus();
            }
            return 0;
        }

        void MIDIProgramChangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The new state is computed from the item's checked state, then written back to the
            // item, so the menu and the module stay in step.
            MultiSoundModule.MIDIProgramChangeEnable = !panelPreset.MIDIProgramChangeToolStripMenuItem.Checked;
            panelPreset.MIDIProgramChangeToolStripMenuItem.Checked = MultiSoundModule.MIDIProgramChangeEnable;
            MultiSoundModule.Changed = true;
        }

        #region Preset-Manager
        private void ShowPreset()
        {
            if (MultiSoundModule.PresetDock)
            {
                panelSettings.PresetButton.SetImage(Properties.Resources.pinSetImage, false);
                panelSettings.PresetButton.ToolTipText = "Close Preset edit panel";
                // A PresetWidth of -1 means no width is stored, so the splitter keeps its current
                // distance.
                if (MultiSoundModule.PresetWidth != -1)
                    splitContainerPresetSound.SplitterDistance = MultiSoundModule.PresetWidth;
                // BeginInvoke queues the scroll on the message loop, so it runs after this method,
                // including the Panel1Collapsed change below.
                BeginInvoke(new MethodInvoker(panelPreset.ScrollToSelectedIndex_Invoke));

            }
            else
            {
                panelSettings.PresetButton.SetImage(Properties.Resources.pinUnSetImage, false);
                panelSettings.PresetButton.ToolTipText = "Edit Preset";
            }
            panelSettings.FillPreset(MultiSoundModule.Presets);
            SetPresetComboBox_WithoutEvent(MultiSoundModule.Presets.SelectedIndex);
            splitContainerPresetSound.Panel1Collapsed = !MultiSoundModule.PresetDock;
            panelSettings.PresetButton.Invalidate();
            panelSettings.PresetSelection.Invalidate();
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The width is stored only while the preset panel is docked, since the splitter has no
            // meaning when Panel1 is collapsed.
            if (MultiSoundModule.PresetDock)
                MultiSoundModule.PresetWidth = splitContainerPresetSound.SplitterDistance;
        }

        int PresetPropertyButton_Click(SymbolLib.SSymbol sender, int msg, object param)
        {
            if (msg == MessageButton)
            {
                MultiSoundModule.PresetDock = !MultiSoundModule.PresetDock;
                ShowPreset();
                MultiSoundModule.Changed = true;
            }
            return 0;
        }

        private void panelPreset_PinInSound(object sender, EventArgs e)
        {
            // The preset panel's pin button always undocks the panel; it never toggles the state.
            MultiSoundModule.PresetDock = false;
            ShowPreset();
            MultiSoundModule.Changed = true;
        }

        private void SetPresetComboBox_WithoutEvent(int index)
        {
            // Setting the index with the callback detached keeps a programmatic selection from
            // being recorded as a user preset change and re-entering the model.
            panelSettings.PresetSelection.OnMsgCallback -= PresetComboBox_SelectedIndexChanged;
            panelSettings.PresetSelection.SelectedIndex = index;
            panelSettings.PresetSelection.OnMsgCallback += PresetComboBox_SelectedIndexChanged;
        }

        int PresetComboBox_SelectedIndexChanged(SymbolLib.SSymbol sender, int msg, object param)
        {
            if (msg == MessageComboBox)
            {
                // param carries the old and new combo item indices, and each item's Tag holds the
                // preset number; -1 passes through as "none". Example: moving from item 0 tagged 5
                // to item 2 tagged 7 records a select from 5 to 7.
                SMsgTypeEx<int, int> pr = (SMsgTypeEx<int, int>)param;
                int oldPreset = pr.Value1 != -1 ? (int)panelSettings.PresetSelection.Items[pr.Value1].Tag : pr.Value1;
                int newPreset = pr.Value2 != -1 ? (int)panelSettings.PresetSelection.Items[pr.Value2].Tag : pr.Value2;
                // The selection is applied as an action through Do(); the model then raises
                // OnPresetSelect, which syncs the combo without firing this handler again.
                ActionManager.Add(new VSynth.Sound.Presets.ActionPresetSelect(MultiSoundModule.Presets, oldPreset, newPreset, null)).Do();
            }
            return 0;
        }

        private void OnPresetSelect(int preset)
        {
            // Reverse lookup from preset number to combo item by Tag; index stays -1 when no item
            // matches, and that value is passed on.
            int index = -1;
            for (int n = 0; n < panelSettings.PresetSelection.Items.Count; n++)
                if ((int)panelSettings.PresetSelection.Items[n].Tag == preset)
                {
                    index = n;
                    break;
                }
            SetPresetComboBox_WithoutEvent(index);
            MultiSoundModule.Changed = true;
        }

        private void OnPresetIndex(int oldIndex, int newIndex)
        {
            // After a reorder the item list is rebuilt and the model's selected index is reapplied
            // without raising an event; OnPresetRename does the same after a rename.
            panelSettings.FillPreset(MultiSoundModule.Presets);
            SetPresetComboBox_WithoutEvent(MultiSoundModule.Presets.SelectedIndex);
        }

        private void OnPresetRename(int preset, string name)
        {
            panelSettings.FillPreset(MultiSoundModule.Presets);
            SetPresetComboBox_WithoutEvent(MultiSoundModule.Presets.SelectedIndex);
        }
        #endregion Preset-Manager

        #region MIDI Channel
        void midiChannelButtonChange(int channel)
        {
            MultiSoundModule.MidiChannel = channel;
        }

        private void EventHandler_MidiChannel(object sender, EventArgs e)
        {
            panelSettings.SetMidiChannelButtonText(MultiSoundModule.MidiChannel);
            MultiSoundModule.Changed = true;
        }
        #endregion MIDI Channel

        #region MIDI
        private void OnMidiInMessageSoundModule(int status, byte data1, byte data2, int voice)
        {
            // BeginInvoke runs the keyboard display update on the control's thread and does not
            // wait for it.
            BeginInvoke(new ISoundGenerator.MidiShortMessageHandler(KeyboardSymbolManager.NoteOnOff), new object[] { status, data1, data2, voice });
        }

        public void MidiMessage(byte status, byte data1, byte data2)
        {
            MultiSoundModule.MidiMessage(status, data1, data2);
        }
        #endregion MIDI
        #region Keyboard

        int KeyboardButton_Click(SymbolLib.SSymbol sender, int msg, object param)
        {
            if (msg == MessageButton)
            {
                // A fixed splitter means the keyboard is currently hidden, so the value read
                // before the toggle below becomes the new KeyboardShow. Example: fixed (hidden)
                // gives KeyboardShow true, and the splitter is then unlocked.
                MultiSoundModule.KeyboardShow = splitContainerHeadSounds.IsSplitterFixed;
                if (MultiSoundModule.KeyboardShow)
                    MultiSoundModule.MidiShortMessageHandler += OnMidiInMessageSoundModule;
                else
                    MultiSoundModule.MidiShortMessageHandler -= OnMidiInMessageSoundModule;
                splitContainerHeadSounds.IsSplitterFixed = !splitContainerHeadSounds.IsSplitterFixed;
                splitContainerHeadSounds.SplitterDistance = MultiSoundModule.KeyboardShow ? MultiSoundModule.KeyboardHeight : panelSettings.Height;
                MultiSoundModule.Changed = true;
                // The property grid is rebuilt so the keyboard entries appear or disappear along
                // with the keyboard.
                _ActionReceiver.UpdateStates();

            }
            return 0;
        }

        private void splitContainerHeadSounds_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The null check covers SplitterMoved firing before Create; the height is recorded
            // only while the keyboard is shown and the splitter is free.
            if (MultiSoundModule != null && !splitContainerHeadSounds.IsSplitterFixed)
            {
                MultiSoundModule.KeyboardHeight = splitContainerHeadSounds.SplitterDistance;
                MultiSoundModule.Changed = true;
            }
        }
        #endregion Keyboard

        #region Sounds
        private void SetReceiver()
        {
            Program.MainForm.ActionGUIWrapper.SetReceiver(_ActionReceiver, false);
        }

        private void MultiSoundsUserControl_Enter(object sender, EventArgs e)
        {
            // Registration with the main form's action GUI is queued rather than done inside the
            // Enter event.
            BeginInvoke(new MethodInvoker(SetReceiver));
        }

        private void OnChanged(object sender, EventArgs e)
        {
            MultiSoundModule.CallFileNameChange();
        }


        private MultiSoundUserControl GetUserControl(MultiSoundModule soundModuleSettings)
        {
            // Linear search by reference; returns null when no control wraps the given module.
            foreach (MultiSoundUserControl muc in panelSounds.Controls)
                if (muc.MultiSoundModule == soundModuleSettings)
                    return muc;
            return null;
        }

        private void AlignModules()
        {
            // Controls are stacked top-down with a 3 px gap and shifted by the scroll position.
            // Example: padding 3, heights 40 and no scroll gives tops 3, 46 and 89.
            int offset = panelSounds.Padding.Top;
            foreach (Control muc in panelSounds.Controls)
            {
                muc.Top = offset + panelSounds.AutoScrollPosition.Y;
                muc.Left = panelSounds.Padding.Left + panelSounds.AutoScrollPosition.X;
                muc.Width = panelSounds.Width - panelSounds.Padding.Left - panelSounds.Padding.Right;
                offset += muc.Height + 3;
            }
        }

        private MultiSoundUserControl GetSelectedSound()
        {
            foreach (MultiSoundUserControl muc in panelSounds.Controls)
                if (muc.Selected)
                    return muc;
            return null;
        }

        public void UpdateButtonStatus()
        {
            MultiSoundUserControl muc = GetSelectedSound();
            bool module = muc != null ? true : false;
            buttonDuplicate.Enabled = module;
            buttonOpen.Enabled = module;
            buttonRemove.Enabled = module;
            buttonDuplicate.Enabled = module;
            // Up is enabled only when the selection is not first, and Down only when it is not
            // last.
            buttonUp.Enabled = module ? panelSounds.Controls.IndexOf(muc) > 0 : false;
            buttonDown.Enabled = module ? panelSounds.Controls.IndexOf(muc) < (panelSounds.Controls.Count - 1) : false;

            bool enabled = MultiSoundModule.SoundModules.Count > 0;

            // The bounds start at 0, so the range always includes 0. Example: tunes -12 and 5
            // disable Minus (-12 is not above -12) and enable Plus (5 < 12).
            int MaxTune = 0, MinTune = 0;
            MultiSoundModule.SoundModules.ForEach((s) =>
            {
                if (s.TuneMidiNoteTable > MaxTune)
                    MaxTune = s.TuneMidiNoteTable;
                if (s.TuneMidiNoteTable < MinTune)
                    MinTune = s.TuneMidiNoteTable;
            });

            panelSettings.TuneButtonMinus.Enabled = enabled && (MinTune > -12);
            panelSettings.TuneButtonPlus.Enabled = enabled && (MaxTune < 12);

            _ActionReceiver.UpdateStates();
        }

        private void SoundSelected(MultiSoundUserControl multiSoundUserControl, bool selected)
        {
            // At most one control stays selected; deselecting only refreshes the buttons.
            if (selected)
                foreach (MultiSoundUserControl muc in panelSounds.Controls)
                    if (muc != multiSoundUserControl)
                        muc.Selected = false;
            UpdateButtonStatus();
        }

        private string ShowOpenFileDialog()
        {
            string ret = string.Empty;
            OpenFileDialog dialog = new OpenFileDialog();
            if (Program.MainForm.AppSettings.OpenSaveDialogSettings != null)
                Program.MainForm.AppSettings.OpenSaveDialogSettings.SetToForm(dialog);
            dialog.Filter = ConstantsFile.AddDialogFilter(dialog.Filter, ConstantsFile.GetFilterExtensionSound());
            DialogResult result = dialog.ShowDialog(this);
            if (result == DialogResult.OK)
                ret = dialog.FileName;
            return ret;
        }

        private void OnAddSound(MultiSoundModule soundModuleSettings, int index)
        {
            // The control is added and created first, then moved to index, which shifts the
            // controls already at or after that position down by one.
            MultiSoundUserControl muc = new MultiSoundUserControl();
            panelSounds.Controls.Add(muc);
            muc.Create(soundModuleSettings);
            panelSounds.Controls.SetChildIndex(muc, index);
            muc.EventSelected += SoundSelected;
            AlignModules();
            UpdateButtonStatus();
        }

        private bool AddSoundModule(bool stream, MultiSoundModule multiSoundModule)
        {
            // Create reports failure as a message string: null or empty means success, anything
            // else is shown to the user and the module is not added.
            string errorMessage = multiSoundModule.Create(stream, this.MultiSoundModule);
            bool result = string.IsNullOrEmpty(errorMessage);
            if (result)
            {
                MultiSoundModule.Add(multiSoundModule, -1);
                // This relies on Add having produced a control for the module in panelSounds;
                // otherwise GetUserControl returns null.
                GetUserControl(multiSoundModule).Selected = true;
                multiSoundModule.CreateSound(false);
            }
            else
            {
                MessageBox.Show(this, errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return result;
        }

        private bool AddSound(string fileName)
        {
            MultiSoundModule soundModuleInfo = new MultiSoundModule();
            soundModuleInfo.AbsoluteFileName = fileName;
            return AddSoundModule(false, soundModuleInfo);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Get Filename
            string fileName = ShowOpenFileDialog();
            if (!string.IsNullOrEmpty(fileName))
                AddSound(fileName);
        }

        private void buttonDuplicate_Click(object sender, EventArgs e)
        {
            MultiSoundUserControl muc = GetSelectedSound();
            // The duplicate is made by an XML round-trip of the selected module, and its absolute
            // file name is copied from the source before it is created in stream mode.
            MultiSoundModule soundModuleInfo = Utilities.DeepCopy.CopyAsXml<MultiSoundModule>(Global.gXmlSerializerSymbols, muc.MultiSoundModule);
            soundModuleInfo.AbsoluteFileName = muc.MultiSoundModule.AbsoluteFileName;
            AddSoundModule(true, soundModuleInfo);
        }

        private void OpenSound(MultiSoundModule multiSoundModule, string fileName, string errorMessage)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                MultiSoundUserControl muc = GetUserControl(multiSoundModule);
                muc.UpdateSoundModuleState();
            }
            else
            {
                MessageBox.Show(this, errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            // Get Filename
            string fileName = ShowOpenFileDialog();
            if (!string.IsNullOrEmpty(fileName))
            {
                MultiSoundUserControl selectedMuc = GetSelectedSound();
                // The slot is remembered because the new sound is appended at the end and then
                // moved here. Example: A,B,C with B selected; add D gives A,B,C,D, removing B
                // gives A,C,D, and moving D to index 1 gives A,D,C.
                int index = panelSounds.Controls.GetChildIndex(selectedMuc);
                if (AddSound(fileName))
                {
                    MultiSoundModule.Remove(selectedMuc.MultiSoundModule);
                    MultiSoundModule.ChangeIndex((panelSounds.Controls[panelSounds.Controls.Count - 1] as MultiSoundUserControl).MultiSoundModule, index);
                }
            }
            UpdateButtonStatus();
        }

        private void OnRemoveSound(MultiSoundModule soundModuleSettings)
        {
            MultiSoundUserControl muc = GetUserControl(soundModuleSettings);
            soundModuleSettings.Close();
            panelSounds.Controls.Remove(muc);
            AlignModules();
            if (panelSounds.Controls.Count > 0)
            {
                // After a removal the last remaining control becomes the selection.
                MultiSoundUserControl selectedMuc = panelSounds.Controls[panelSounds.Controls.Count - 1] as MultiSoundUserControl;
                selectedMuc.Selected = true;
            }
            UpdateButtonStatus();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            MultiSoundUserControl muc = GetSelectedSound();
            MultiSoundModule.Remove(muc.MultiSoundModule);
        }

        private void OnIndexChange(MultiSoundModule soundModuleSettings, int index)
        {
            MultiSoundUserControl muc = GetUserControl(soundModuleSettings);
            // The control is deselected while it moves and reselected afterwards, which also
            // clears any other selection through SoundSelected.
            muc.Selected = false;
            panelSounds.Controls.SetChildIndex(muc, index);
            AlignModules();
            muc.Selected = true;
            UpdateButtonStatus();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MultiSoundUserControl muc = GetSelectedSound();
            // The new index is one before the current one; the Up button is enabled only when that
            // index is 0 or more, and Down is guarded the same way.
            MultiSoundModule.ChangeIndex(muc.MultiSoundModule, panelSounds.Controls.GetChildIndex(muc) - 1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MultiSoundUserControl muc = GetSelectedSound();
            MultiSoundModule.ChangeIndex(muc.MultiSoundModule, panelSounds.Controls.GetChildIndex(muc) + 1);
        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            // A new menu is built on each click, so the check mark always reflects the current
            // OpenAsFile value.
            ContextMenuStrip cms = new ContextMenuStrip();
            ToolStripMenuItem tsmiOpenSound = new ToolStripMenuItem("Open/Read Sound(s) from File");
            cms.Items.Add(tsmiOpenSound);
            tsmiOpenSound.Checked = MultiSoundModule.OpenAsFile;
            tsmiOpenSound.Click += new EventHandler(buttonSettingsItem_Click);
            cms.Show(buttonSettings.PointToScreen(new System.Drawing.Point(0, buttonSettings.Height)));
        }

        private void buttonSettingsItem_Click(object sender, EventArgs e)
        {
            MultiSoundModule.OpenAsFile = !MultiSoundModule.OpenAsFile;
            MultiSoundModule.Changed = true;
        }

        #endregion Sounds

        #region Drag&Drop
        public static string[] GetDragDropAcceptedFiles(string[] files)
        {
            List<string> fs = null;
            if (files != null)
            {
                foreach (string file in files)
                {
                    // Only files with the .vssound extension, in any letter case, are accepted.
                    string ext = Path.GetExtension(file).ToLower();
                    if (ext == ".vssound")
                    {
                        if (fs == null)
                            fs = new List<string>();
                        fs.Add(file);
                    }
                }
            }
            // The method returns null instead of an empty array when nothing matches; callers test
            // for null.
            if (fs == null)
                return null;
            return fs.ToArray();
        }

        public static string[] GetDragDropAcceptedFiles(DragEventArgs e)
        {
            string[] ret = null;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Load Files
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                ret = GetDragDropAcceptedFiles(files);
            }
            else
            {
                // Drags that are not file drops are checked for an item dragged from the file
                // control, and its single file is filtered the same way.
                VSynth.FileControl.ItemDataFile itemData = VSynth.FileControl.FileUserControl.GetDragItemData(e) as VSynth.FileControl.ItemDataFile;
                if (itemData != null)
                {
                    ret = GetDragDropAcceptedFiles(new string[] { itemData.File });
                }
            }
            return ret;
        }

        private void MultiSoundsUserControl_DragEnter(object sender, DragEventArgs e)
        {
            string[] files = GetDragDropAcceptedFiles(e);
            // Copy is allowed when at least one dropped file is accepted; otherwise the drop is
            // refused.
            e.Effect = files != null ? DragDropEffects.Copy : e.Effect = DragDropEffects.None;
        }

        private void MultiSoundsUserControl_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = GetDragDropAcceptedFiles(e);
            if (files != null)
            {
                foreach (string file in files)
                    AddSound(file);
            }
        }
        #endregion

        private void panelSounds_Resize(object sender, EventArgs e)
        {
            // The stack is realigned so control widths follow the panel width after a resize.
            AlignModules();
        }




    }
}
