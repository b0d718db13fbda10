/*
 * Binds the sound-module editor panel to one MidiSoundModule: the constructor wires the settings
 * and preset panels' controls to handlers, and Create, which must run before any user interaction,
 * copies the module's state into the controls and subscribes to the module's events. User edits
 * flow from panel symbols into the module, each one setting MidiSoundModule.Changed; module events
 * flow back to refresh button texts, preset lists and the mute LED. Several setters detach their
 * own handler while writing a control value, so a change coming from the module does not echo back
 * as a new user edit. The nested ActionReceiver connects the control to the main form's toolbar
 * and property grid once the control gains focus, handling Save/SaveAs and the keyboard's property
 * page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PropBag;
using SymbolLib;
using System.Xml.Serialization;
using BaseLib;
using VSynth.Sound;
using static VSynth.Sound.Presets;
using MIDI;

namespace VSynth
{
    /// <summary>
    /// User control for a MidiSound.
    /// </summary>
    public partial class MidiSoundUserControl : UserControl, IMidiMessage
    {
        /// <summary>
        /// Excluded from XmlSerializer output; the same manager is handed to panelPreset in Create,
        /// so preset actions from both panels are recorded in one place.
        /// </summary>
        [XmlIgnore]
        public ActionManager ActionManager = new ActionManager();

        /// <summary>
        /// Created in the constructor and registered with the main form's ActionGUIWrapper each
        /// time this control is entered.
        /// </summary>
        private ActionReceiver _ActionReceiver;

        #region Create Sound Control
        /// <summary>
        /// Null until Create runs; the handlers below dereference it without a check, except
        /// splitterHeadSounds_SplitterMoved.
        /// </summary>
        public MidiSoundModule MidiSoundModule;

        /// <summary>
        /// Initialize control with actual values
        /// </summary>
        public MidiSoundUserControl()
        {
            // Must come first, because panelSettings and panelPreset are created here and are used
            // by every following line.
            InitializeComponent();
            // The receiver keeps a back reference to this control so its property-grid handlers
            // can reach MidiSoundModule and KeyboardSymbolManager.
            _ActionReceiver = new ActionReceiver(this);

            // Create Symbols for MidiSoundModule Settings Panel
            panelSettings.CreateMidiSoundSymbols();
            // Panel symbols are created before the handlers are attached, so the symbols such as
            // MuteButton exist when their callbacks are assigned.
            panelSettings.backColor = Color.DarkGray;

            // Assign Event Handlers
            panelSettings.MuteButton.OnMsgCallback += new SSymbol.MsgCallback(MuteStripButton_Click);
            // The tune and MIDI channel controls report a plain int, passed straight to the module
            // by the handlers below.
            panelSettings.TuneChange += new Action<int>(tuneButtonChange);
            panelSettings.MidiChannelChange += new Action<int>(midiInChannelButtonChange);
            panelSettings.MidiOutChannelChange += new Action<int>(midiOutChannelButtonChange);
            // The program-change menu item and pin button live on the preset panel, unlike the
            // other controls, which come from panelSettings.
            panelPreset.MIDIProgramChangeToolStripMenuItem.Click += new EventHandler(MIDIProgramChangeToolStripMenuItem_Click);
            panelPreset.PinToolStripButton.Click += new EventHandler(panelPreset_PinInSound);
            panelSettings.PresetButton.OnMsgCallback += new SSymbol.MsgCallback(PresetPropertyButton_Click);
            panelSettings.KeyboardButton.OnMsgCallback += new SSymbol.MsgCallback(KeyboardButton_Click);
        }

        /// <summary>
        /// Initialize control with MidiSoundModule.
        /// </summary>
        /// <param name="midiSound">MidiSound <see cref="MidiSoundModule"/></param>
        public void Create(MidiSoundModule midiSound)
        {
            // From here on, handlers reach the module through this field; Create subscribes
            // without unsubscribing, so calling it twice attaches every handler twice.
            this.MidiSoundModule = midiSound;
            this.MidiSoundModule.OnChanged += new EventHandler(OnChanged);
            this.MidiSoundModule.OnMuteChange += new Events.Action<ISound, bool>(EventHandler_Mute);
            // Called once directly so the mute LED matches the module's current state before any
            // OnMuteChange event arrives.
            EventHandler_Mute(this.MidiSoundModule, this.MidiSoundModule.Mute);

            // The handler is detached while Value is written, so any OnChange raised by this
            // initial assignment does not reach Volume_SliderChange and write the volume back or
            // mark the sound changed; C# removes it because delegates on the same method and
            // target compare equal.
            panelSettings.VolumeFader.ValueMinMaxRange.OnChange -= new Action<ValueMinMaxRange.ChangeTypes>(Volume_SliderChange);
            panelSettings.VolumeFader.ValueMinMaxRange.Value = MidiSoundModule.Volume;
            panelSettings.VolumeFader.ValueMinMaxRange.OnChange += new Action<ValueMinMaxRange.ChangeTypes>(Volume_SliderChange);

            // The combo box is zero-based while Voices counts from one: 4 voices select index 3,
            // and VoiceComboBox_SelectedIndexChanged adds the 1 back.
            panelSettings.VoicesCount.SelectedIndex = MidiSoundModule.Voices - 1;
            // Subscribed after the index is set, so the initial selection is not treated as a user
            // edit.
            panelSettings.VoicesCount.OnMsgCallback += new SSymbol.MsgCallback(VoiceComboBox_SelectedIndexChanged);
            
            panelSettings.SetTuneButtonText(MidiSoundModule.TuneMidiNoteTable);
            
            panelPreset.MIDIProgramChangeToolStripMenuItem.Checked = midiSound.MIDIProgramChangeEnable;
            // Sharing the manager lets actions started from the preset panel and from the preset
            // combo box in panelSettings be recorded together.
            panelPreset.ActionManager = ActionManager;
            panelPreset.Presets = midiSound.Presets;

            // These three subscriptions keep panelSettings' preset combo box in step when presets
            // are selected, reordered or renamed elsewhere.
            MidiSoundModule.Presets.OnPresetSelect += new Action<int>(OnPresetSelect);
            MidiSoundModule.Presets.OnPresetIndex += new Events.Action<int, int>(OnPresetIndex);
            MidiSoundModule.Presets.OnPresetRename += new Events.Action<int, string>(OnPresetRename);
            // Must follow the Presets assignment at 272 because it fills the combo box from
            // MidiSoundModule.Presets.
            ShowPreset();

            // Midi In/Out Channel
            panelSettings.SetMidiChannelButtonText(MidiSoundModule.MidiChannel);
            panelSettings.SetMidiOutChannelButtonText(MidiSoundModule.MidiOutChannel);

            MidiSoundModule.OnMidiInChannelChange += new EventHandler(EventHandler_MidiInChannel);
            MidiSoundModule.OnMidiOutChannelChange += new EventHandler(EventHandler_MidiOutChannel);

            // Fills the MIDI out route list once now; the subscription at 289 refreshes it when
            // route names change later.
            midiOutRouteNamesChange(midiSound);

            MidiSoundModule.OnMidiOutDeviceChange += new Events.Action<ISound, bool>(midiOutDeviceChange);
            MidiSoundModule.OnMidiOutRouteNamesChange += new Action<ISound>(midiOutRouteNamesChange);
            panelSettings.MidiOutSelection.OnMsgCallback += new SSymbol.MsgCallback(midiOutSelection);
            // Called after midiOutDeviceChange is attached at 288, so any device-change event it
            // raises reaches that handler and sets the route combo box's state right away.
            MidiSoundModule.SendEventMidiOutDeviceChange();
            // Keyboard note display is fed only while the keyboard is shown; KeyboardButton_Click
            // adds or removes the same handler when that changes.
            if (MidiSoundModule.KeyboardShow)
                MidiSoundModule.MidiShortMessageHandler += new ISoundGenerator.MidiShortMessageHandler(OnMidiInMessage);
            // A fixed splitter means the keyboard is hidden; the upper panel then shrinks to the
            // height of panelSettings alone.
            splitContainerHeadSounds.IsSplitterFixed = !MidiSoundModule.KeyboardShow;
            splitContainerHeadSounds.SplitterDistance = MidiSoundModule.KeyboardShow ? MidiSoundModule.KeyboardHeight : panelSettings.Height;
            // Attached after the splitter distance is set at 295, so the initial positioning does
            // not write KeyboardHeight back into the module.
            splitContainerHeadSounds.SplitterMoved += new SplitterEventHandler(splitContainerHeadSounds_SplitterMoved);
            KeyboardSymbolManager.UpdateValues(MidiSoundModule.Range, MidiSoundModule.KeyWidth, MidiSoundModule.Slide);
            // Gives the on-screen keyboard the module as its target, so keys played with the mouse
            // reach the sound engine.
            KeyboardSymbolManager.MidiInMessage = this.MidiSoundModule;
        }

        /// <summary>
        /// Clear Property Grid and release MidiSoundModule.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">FormClosedEventArgs</param>
        public void Closed(object sender, FormClosedEventArgs e)
        {
            // Releases the module first, then passes null to SetProperty so the main property grid
            // no longer shows this sound's keyboard page.
            this.MidiSoundModule.Close();
            Program.MainForm.SetProperty(null);
        }

        /// <summary>
        /// Check if user wants to save changes on close form.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">FormClosingEventArgs</param>
        public void Closing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the form close keeps the window open when the user chose Cancel in the
            // save prompt.
            if (!this.Save())
                e.Cancel = true;
        }
        #endregion
        private void buttonSettings_Click(object sender, EventArgs e)
        {

        }

        #region Loading / Saving
        /// <summary>
        /// Ask user to save sound if changed.
        /// </summary>
        /// <returns>
        /// true : if user pressed yes or no
        /// false : if user pressed cancel
        /// </returns>
        public bool Save()
        {
            // Defaults to true, so an unchanged sound, or one closed while the application is
            // exiting, closes without any prompt.
            bool ret = true;

            if (MidiSoundModule.Changed && !Program.MainForm.ApplicationExit)
            {
                DialogResult result = MessageBox.Show(Program.MainForm,
                    "Save changes for \"" + MidiSoundModule.FileName + "\" ?",
                    Application.ProductName,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);

                if (result == DialogResult.Yes)
                {
                    // The module's own save result replaces the prompt result, so cancelling
                    // inside the module's save also yields false below.
                    result = MidiSoundModule.Save(false);
                }

                // Yes and No both reach here without Cancel and keep ret true; only a Cancel, from
                // the prompt or from the save, stops the close.
                if (result == DialogResult.Cancel)
                {
                    // user pressed cancel
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Set MidiSoundUserControl as Action Receiver
        /// </summary>
        private void SetReceiver()
        {
            // Hands this control's ActionReceiver to the toolbar wrapper, so Save/SaveAs and the
            // property grid now act on this sound.
            Program.MainForm.ActionGUIWrapper.SetReceiver(_ActionReceiver, false);
        }

        /// <summary>
        /// Callback on enter event
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void MidiSoundUserControl_Enter(object sender, EventArgs e)
        {
            // BeginInvoke posts SetReceiver to the control's message queue, so the receiver switch
            // runs after the Enter event has finished.
            this.BeginInvoke(new MethodInvoker(SetReceiver));
        }

        /// <summary>
        /// Notifies a file name change after the sound changed.
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void OnChanged(object sender, EventArgs e)
        {
            // Every module change is turned into a file-name change notification, letting the
            // owner refresh its title from the module.
            MidiSoundModule.CallFileNameChange();
        }
        #endregion

        #region ActionReceiver Class
        /// <summary>
        /// Receiver for actions.
        /// </summary>
        public class ActionReceiver : ActionReceiverFromGUI
        {
            /// <summary>
            /// Back reference used by every handler of this receiver; it stays fixed for the
            /// receiver's lifetime.
            /// </summary>
            private MidiSoundUserControl _MidiSoundUserControl;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="midiSoundUserControl">Control that receives the actions.</param>
            public ActionReceiver(MidiSoundUserControl midiSoundUserControl)
            {
                _MidiSoundUserControl = midiSoundUserControl;
            }
            /// <summary>
            /// Update all buttons after any changes.
            /// </summary>
            public override void UpdateStates()
            {
                // Nothing is enabled until the main form has attached its wrapper through
                // SetReceiver.
                if (ActionGUIWrapper != null)
                {
                    ActionGUIWrapper.Enable_Save(true);
                    PropBag.PropertyBag pb = null;
                    // Without the keyboard shown, pb stays null and SetProperty(null) at 430
                    // clears the property grid.
                    if (_MidiSoundUserControl.MidiSoundModule.KeyboardShow)
                    {
                        if (pb == null)
                            pb = new PropBag.PropertyBag();
                        pb.Properties.Add(new PropertySpec("Key Width", typeof(int), "Keyboard", "Key Width in Pixel",
                            _MidiSoundUserControl.MidiSoundModule.KeyWidth));
                        // The Range property's name comes from a resource string and must match
                        // the comparisons in EventHandlerOnGetValue and EventHandlerOnSetValue;
                        // MIDIKeyboardEditor is named as its editor type.
                        pb.Properties.Add(new PropertySpec(SymbolLib.Resources.Strings.Range, typeof(NoteRange), "Keyboard", "Keyboard Range",
                            null, typeof(MIDIKeyboardEditor), ""));
                        pb.Properties.Add(new PropertySpec("Slide", typeof(bool), "Keyboard", "Slide automatically to next note",
                            true));
                        // The grid reads and writes values through these handlers rather than
                        // through the default values given to PropertySpec, so it always shows the
                        // module's live settings.
                        pb.GetValue += new PropertySpecEventHandler(EventHandlerOnGetValue);
                        pb.SetValue += new PropertySpecEventHandler(EventHandlerOnSetValue);
                    }
                    Program.MainForm.SetProperty(pb);
                }
            }

            /// <summary>
            /// Get property value for midi sound module.
            /// </summary>
            /// <param name="sender">Sender</param>
            /// <param name="e">PropertySpecEventArgs</param>
            private void EventHandlerOnGetValue(object sender, PropertySpecEventArgs e)
            {
                // Properties are matched by display name; a name that matches none of the three
                // leaves e.Value unchanged.
                if (e.Property.Name == "Key Width")
                {
                    e.Value = _MidiSoundUserControl.MidiSoundModule.KeyWidth;
                    return;
                }
                if (e.Property.Name == SymbolLib.Resources.Strings.Range)
                {
                    e.Value = _MidiSoundUserControl.MidiSoundModule.Range;
                    return;
                }
                if (e.Property.Name == "Slide")
                {
                    e.Value = _MidiSoundUserControl.MidiSoundModule.Slide;
                    return;
                }
            
            }

            /// <summary>
            /// Set value of property value for midi sound module.
            /// </summary>
            /// <param name="sender">Sender</param>
            /// <param name="e">PropertySpecEventArgs</param>
            private void EventHandlerOnSetValue(object sender, PropertySpecEventArgs e)
            {
                // Each branch writes the module, copies the module's value to the on-screen
                // keyboard (reachable here because a nested class may use the enclosing class's
                // private designer field), and marks the sound changed.
                if (e.Property.Name == "Key Width")
                {
                    // The cast assumes the grid delivers an int for Key Width, as declared by
                    // typeof(int) in UpdateStates.
                    _MidiSoundUserControl.MidiSoundModule.KeyWidth = (int)e.Value;
                    _MidiSoundUserControl.KeyboardSymbolManager.KeyWidth = _MidiSoundUserControl.MidiSoundModule.KeyWidth;
                    _MidiSoundUserControl.MidiSoundModule.Changed = true;
                    return;
                }
                if (e.Property.Name == SymbolLib.Resources.Strings.Range)
                {
                    _MidiSoundUserControl.MidiSoundModule.Range = (NoteRange)e.Value;
                    _MidiSoundUserControl.KeyboardSymbolManager.Range = _MidiSoundUserControl.MidiSoundModule.Range;
                    _MidiSoundUserControl.MidiSoundModule.Changed = true;
                    return;
                }
                if (e.Property.Name == "Slide")
                {
                    _MidiSoundUserControl.MidiSoundModule.Slide = (bool)e.Value;
                    _MidiSoundUserControl.KeyboardSymbolManager.Slide = _MidiSoundUserControl.MidiSoundModule.Slide;
                    _MidiSoundUserControl.MidiSoundModule.Changed = true;
                    return;
                }
            }

            /// <summary>
            /// Callback with message msg.
            /// </summary>
            /// <param name="msg">Message msg</param>
            public override void SetState(int msg)
            {
                // Save and Save As share one path; the flag passed to Save is true only for Save
                // As, and any other message is ignored.
                if (msg == (int)SMsg.ACTION_USER_SAVE || msg == (int)SMsg.ACTION_USER_SAVEAS)
                    _MidiSoundUserControl.MidiSoundModule.Save(msg == (int)SMsg.ACTION_USER_SAVEAS);
            }
        }
        #endregion ActionReceiver Class

        private int MuteStripButton_Click(SSymbol sender, int msg, object param)
        {
            // Only a button click (SMsg.BUTTON) toggles power. Other symbol messages are ignored.
            if (msg == (int)SMsg.BUTTON)
                MidiSoundModule.Mute = !MidiSoundModule.Mute;
            // Returns 0 for every message, as the other symbol callbacks here do.
            return 0;
        }

        private void EventHandler_Mute(ISound sender, bool mute)
        {
            // A muted module shows a red LED with the tooltip "Power On", naming what a click will
            // do; unmuted shows green with "Power Off".
            panelSettings.MuteButton.SetImage(mute ? Properties.Resources.ledRedImage : Properties.Resources.ledGreenImage, false);
            panelSettings.MuteButton.ToolTipText = mute ? "Power On" : "Power Off";
            panelSettings.MuteButton.Invalidate();
        }

        #region VoicesComboBox
        
        /// <summary>
        /// Only the END change type commits the fader value, so intermediate positions during a
        /// drag neither set the volume nor mark the sound changed.
        /// </summary>
        private void Volume_SliderChange(ValueMinMaxRange.ChangeTypes changeType)
        {
            if (changeType == ValueMinMaxRange.ChangeTypes.END)
            {
                MidiSoundModule.Volume = panelSettings.VolumeFader.ValueMinMaxRange.Value;
                MidiSoundModule.Changed = true;
            }
        }

        /// <summary>
        /// Reacts only to SELECTED_INDEX_CHANGED; other symbol messages fall through and return 0.
        /// </summary>
        private int VoiceComboBox_SelectedIndexChanged(SSymbol sender, int msg, object param)
        {
            if (msg == (int)SMsg.SELECTED_INDEX_CHANGED)
            {
                // Index 0 maps to 1 voice, index 3 to 4 voices, reversing the offset used in
                // Create.
                int voices = panelSettings.VoicesCount.SelectedIndex + 1;
                MidiSoundModule.Voices = voices;
                MidiSoundModule.Changed = true;
            }
            return 0;
        }
        #endregion

        #region Tune Button
        private void tuneButtonChange(int offset)
        {
            // The new tune value is read back from the module for the button text, so the text
            // shows whatever the module stored.
            MidiSoundModule.TuneMidiNoteTable = offset;
            panelSettings.SetTuneButtonText(MidiSoundModule.TuneMidiNoteTable);
            MidiSoundModule.Changed = true;
        }
        #endregion

        #region Midi Preset Buttons
        private void MIDIProgramChangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Inverts the menu item's current check state, then mirrors the module's stored value
            // back onto the check mark.
            MidiSoundModule.MIDIProgramChangeEnable = ! panelPreset.MIDIProgramChangeToolStripMenuItem.Checked;
            panelPreset.MIDIProgramChangeToolStripMenuItem.Checked = MidiSoundModule.MIDIProgramChangeEnable;
            MidiSoundModule.Changed = true;
        }

        private void ShowPreset()
        {
            // A docked preset panel shows the pinned image and restores its stored width; -1 in
            // PresetWidth means no width was stored and the splitter stays where it is.
            if (MidiSoundModule.PresetDock)
            {
                panelSettings.PresetButton.SetImage(Properties.Resources.pinSetImage, false);
                panelSettings.PresetButton.ToolTipText = "Close Preset edit panel";
                if (MidiSoundModule.PresetWidth != -1)
                    splitContainerPresetSound.SplitterDistance = MidiSoundModule.PresetWidth;
                // Deferred with BeginInvoke so the preset list scrolls after the layout changes
                // made below have been applied.
                this.BeginInvoke(new MethodInvoker(panelPreset.ScrollToSelectedIndex_Invoke));
            }
            else
            {
                panelSettings.PresetButton.SetImage(Properties.Resources.pinUnSetImage, false);
                panelSettings.PresetButton.ToolTipText = "Edit Preset";
            }
            // Refills the combo box and restores the selection without raising an event, so
            // redisplay never starts a preset change.
            panelSettings.FillPreset(MidiSoundModule.Presets);
            SetPresetComboBox_WithoutEvent(MidiSoundModule.Presets.SelectedIndex);
            // Collapsing Panel1 hides the preset list when the module is not docked.
            splitContainerPresetSound.Panel1Collapsed = !MidiSoundModule.PresetDock;
            panelSettings.PresetButton.Invalidate();
            panelSettings.PresetSelection.Invalidate();
        }

        /// <summary>
        /// Handles splitterMoved event form the splitContainerPresetSound.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The width is stored only while the preset panel is docked, so a collapsed panel
            // never overwrites PresetWidth.
            if (MidiSoundModule.PresetDock)
            {
                MidiSoundModule.PresetWidth = splitContainerPresetSound.SplitterDistance;
            }
        }

        private int PresetPropertyButton_Click(SSymbol sender, int msg, object param)
        {
            if (msg == (int)SMsg.BUTTON)
            {
                // Toggles the dock state and redraws both panels; ShowPreset then collapses or
                // expands the list.
                MidiSoundModule.PresetDock = !MidiSoundModule.PresetDock;
                ShowPreset();
                MidiSoundModule.Changed = true;
            }
            return 0;
        }

        private void panelPreset_PinInSound(object sender, EventArgs e)
        {
            // Always undocks, unlike the toggle in PresetPropertyButton_Click.
            MidiSoundModule.PresetDock = false;
            ShowPreset();
            MidiSoundModule.Changed = true;
        }

        /// <summary>
        /// Detaches the selection handler around the write, so setting the index from code does not
        /// create a new preset-select action.
        /// </summary>
        private void SetPresetComboBox_WithoutEvent(int index)
        {
            panelSettings.PresetSelection.OnMsgCallback -= new SSymbol.MsgCallback(PresetComboBox_SelectedIndexChanged);
            panelSettings.PresetSelection.SelectedIndex = index;
            panelSettings.PresetSelection.OnMsgCallback += new SSymbol.MsgCallback(PresetComboBox_SelectedIndexChanged);
        }

        private int PresetComboBox_SelectedIndexChanged(SSymbol sender, int msg, object param)
        {
            if (msg == (int)SMsg.SELECTED_INDEX_CHANGED)
            {
                // param carries the old and new combo box indices in Value1 and Value2; each is
                // turned into a preset number through the item's Tag, while -1 (no selection) is
                // passed through unchanged.
                SMsgTypeEx<int, int> e = (SMsgTypeEx<int, int>)param;
                int oldPreset = (e.Value1 != -1) ? (int)panelSettings.PresetSelection.Items[e.Value1].Tag : e.Value1;
                int newPreset = (e.Value2 != -1) ? (int)panelSettings.PresetSelection.Items[e.Value2].Tag : e.Value2;
                var pp = new ActionPresetSelect(MidiSoundModule.Presets, oldPreset, newPreset, null);
                // The selection is made through the shared ActionManager: the action is added and
                // then run, rather than changing Presets directly.
                ActionManager.Add(pp).Do();
            }
            return 0;
        }
        /// <summary>
        /// Finds the combo item whose Tag equals the preset number: with item tags 0, 2, 5 and
        /// preset 5 the index is 2; a preset not in the list gives -1.
        /// </summary>
        private void OnPresetSelect(int preset)
        {
            int index = -1;
            for (int i = 0; i < panelSettings.PresetSelection.Items.Count; i++)
            {
                if ((int)panelSettings.PresetSelection.Items[i].Tag == preset)
                {
                    index = i;
                    break;
                }
            }
            // Set without an event, otherwise this module-driven update would re-enter
            // PresetComboBox_SelectedIndexChanged and add another action.
            SetPresetComboBox_WithoutEvent(index);
            MidiSoundModule.Changed = true;
        }

        /// <summary>
        /// Reordering changes item positions, so the list is rebuilt and the module's selected
        /// index is reapplied silently.
        /// </summary>
        private void OnPresetIndex(int oldIndex, int newIndex)
        {
            panelSettings.FillPreset(MidiSoundModule.Presets);
            SetPresetComboBox_WithoutEvent(MidiSoundModule.Presets.SelectedIndex);
        }

        /// <summary>
        /// Renaming changes item text, so the same rebuild and silent reselect as for reordering is
        /// used.
        /// </summary>
        private void OnPresetRename(int preset, string name)
        {
            panelSettings.FillPreset(MidiSoundModule.Presets);
            SetPresetComboBox_WithoutEvent(MidiSoundModule.Presets.SelectedIndex);
        }
        #endregion

        /// <summary>
        /// Only stores the channel; the module's OnMidiInChannelChange event then updates the
        /// button text and the Changed flag through EventHandler_MidiInChannel.
        /// </summary>
        private void midiInChannelButtonChange(int channel)
        {
            MidiSoundModule.MidiChannel = channel;
        }

        private void midiOutChannelButtonChange(int channel)
        {
            MidiSoundModule.MidiOutChannel = channel;
        }

        /// <summary>
        /// The route name is read from the combo box's text box rather than from the selected
        /// index.
        /// </summary>
        private int midiOutSelection(SSymbol sender, int msg, object param)
        {
            if (msg == (int)SMsg.SELECTED_INDEX_CHANGED)
            {
                MidiSoundModule.MidiOutRouteName = panelSettings.MidiOutSelection.TextBox.Text;
                MidiSoundModule.Changed = true;
            }
            return 0;
        }

        private void midiOutDeviceChange(ISound sound, bool active)
        {
            // Sets the route combo box's state from the active flag sent with the module's
            // device-change event.
            panelSettings.SetStatiComboBox(panelSettings.MidiOutSelection, active);
        }

        private void midiOutRouteNamesChange(ISound sound)
        {
            // Passes the module's current route name along with all route names from the MIDI out
            // settings, so the list can be rebuilt with that name.
            panelSettings.FillMidiOutSelection(MidiSoundModule.MidiOutRouteName, MidiSoundModule.SoundSettings.MidiOut.GetRouteNames());
        }
        #region Set Midi Channel Button

        private void EventHandler_MidiInChannel(object sender, EventArgs e)
        {
            panelSettings.SetMidiChannelButtonText(MidiSoundModule.MidiChannel);
            MidiSoundModule.Changed = true;
        }

        private void EventHandler_MidiOutChannel(object sender, EventArgs e)
        {
            panelSettings.SetMidiOutChannelButtonText(MidiSoundModule.MidiOutChannel);
            MidiSoundModule.Changed = true;
        }
        #endregion

        /// <summary>
        /// BeginInvoke runs NoteOnOff on the control's UI thread asynchronously, so the on-screen
        /// keyboard is drawn from that thread whichever thread delivered the note.
        /// </summary>
        private void OnMidiInMessage(int status, byte data1, byte data2, int voice)
        {
            BeginInvoke(new ISoundGenerator.MidiShortMessageHandler(KeyboardSymbolManager.NoteOnOff),
                new object[] { status, data1, data2, voice });
        }
        /// <summary>
        /// Implements IMidiMessage by passing the message unchanged to the module.
        /// </summary>
        public void MidiMessage(byte status, byte data1, byte data2)
        {
            MidiSoundModule.MidiMessage(status, data1, data2);
        }

        private int KeyboardButton_Click(SSymbol sender, int msg, object param)
        {
            if (msg == (int)SMsg.BUTTON)
            {
                // A fixed splitter means the keyboard is hidden, so the new KeyboardShow is the
                // old fixed state: hidden becomes shown and shown becomes hidden.
                MidiSoundModule.KeyboardShow = splitContainerHeadSounds.IsSplitterFixed;
                if(MidiSoundModule.KeyboardShow)
                    MidiSoundModule.MidiShortMessageHandler += new ISoundGenerator.MidiShortMessageHandler(OnMidiInMessage);
                else
                    MidiSoundModule.MidiShortMessageHandler -= new ISoundGenerator.MidiShortMessageHandler(OnMidiInMessage);

                // Flips the splitter's fixed state to match; a shown keyboard gets a movable
                // splitter at KeyboardHeight, a hidden one a fixed splitter at the panelSettings
                // height.
                splitContainerHeadSounds.IsSplitterFixed = !splitContainerHeadSounds.IsSplitterFixed;
                splitContainerHeadSounds.SplitterDistance = MidiSoundModule.KeyboardShow ? MidiSoundModule.KeyboardHeight : panelSettings.Height;
                MidiSoundModule.Changed = true;
                // Refreshes the property grid, which offers the keyboard properties only while the
                // keyboard is shown.
                _ActionReceiver.UpdateStates();
            }
            return 0;
        }

        private void splitContainerHeadSounds_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (MidiSoundModule != null)
            {
                // Only a movable splitter, meaning a shown keyboard, stores its distance, so the
                // collapsed height is never saved as KeyboardHeight.
                if (!splitContainerHeadSounds.IsSplitterFixed)
                {
                    MidiSoundModule.KeyboardHeight = splitContainerHeadSounds.SplitterDistance;
                    MidiSoundModule.Changed = true;
                }
            }
        }

    }
}
