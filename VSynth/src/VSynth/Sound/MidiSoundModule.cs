/*
 * Makes no audio itself: it relays MIDI short messages. Incoming messages get note-on velocity
 * scaled by Volume and pass through a voice list sized by Voices. Each voice message then goes to
 * an optional MidiShortMessageHandler and to a MIDI output device obtained by registering under
 * MidiOutRouteName with SoundSettings.MidiOut. Selecting a preset sends a program change on
 * MidiOutChannel, and an incoming program change on MidiChannel selects a preset on the main
 * form's thread. Create must run before presets are used, and SoundSettings must be set before any
 * routing happens; Save writes every property not marked XmlIgnore into a compressed file.
 */
using BaseLib.Settings;
using Devices;
using Events;
using MIDI;
using static MIDI.Note;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Utilities;
using VSynth.Sequencer.Symbols;

namespace VSynth.Sound
{
    public class MidiSoundModule : ISound, IMidiMessage, IMessage
    {
        /// <summary>
        /// Starting voice count; both _Voices and the voice list are built from it, so they agree
        /// before Voices is ever assigned.
        /// </summary>
        private const int VoiceDefaultValue = 8;

        [XmlIgnore]
        public Events.Action<ISound, string> OnFileNameChange;

        /// <summary>
        /// The default name has no directory part, so the first Save always opens the save dialog
        /// even when saveAs is false.
        /// </summary>
        private string _FileName = "MidiSound";

        [XmlIgnore]
        public string FileName
        {
            get { return this._FileName; }
            set
            {
                // OnFileNameChange fires only on an actual change; CallFileNameChange raises it
                // without touching the name.
                if (this._FileName != value)
                {
                    this._FileName = value;
                    this.CallFileNameChange();
                }
            }
        }

        public void CallFileNameChange()
        {
            if (this.OnFileNameChange != null)
                this.OnFileNameChange(this, this._FileName);
        }

        [XmlIgnore]
        public System.EventHandler OnChanged;
        private bool _Changed = false;

        [XmlIgnore]
        public bool Changed
        {
            get
            {
                return this._Changed;
            }
            set
            {
                // OnChanged fires with an EventArgsValue<bool> only when the flag flips, so
                // setting the same value twice is silent; Save clears the flag after a successful
                // write.
                if (this._Changed != value)
                {
                    this._Changed = value;
                    if (null != this.OnChanged)
                    {
                        OnChanged(this, new EventArgsValue<bool>(this._Changed));
                    }
                }
            }
        }

        [XmlIgnore]
        public Events.Action<ISound, bool> OnMuteChange;

        private bool _Mute = false;

        [XmlIgnore]
        public bool Mute
        {
            get { return this._Mute; }
            set
            {
                // Mute is not persisted. While muted, MidiInMessageVoice still lets note-offs
                // through to the output device so sounding notes are released.
                if (this._Mute != value)
                {
                    this._Mute = value;
                    if (null != this.OnMuteChange)
                    {
                        this.OnMuteChange(this, this._Mute);
                    }
                }
            }
        }

        [XmlIgnore]
        public System.EventHandler OnVolumeChange;
        /// <summary>
        /// Multiplies note-on velocity in MidiMessage; e.g. velocity 100 at the default 0.5 leaves
        /// as 50.
        /// </summary>
        private double _Volume = 0.5;

        public double Volume
        {
            get { return this._Volume; }
            set
            {
                if (this._Volume != value)
                {
                    this._Volume = value;
                    if (null != this.OnVolumeChange)
                    {
                        OnVolumeChange(this, new EventArgsValue<double>(this._Volume));
                    }
                }
            }
        }

        [XmlIgnore]
        public System.EventHandler OnMidiInChannelChange;
        private int _MidiChannel = 0;

        public int MidiChannel
        {
            get { return this._MidiChannel; }
            set
            {
                if (value != this._MidiChannel)
                {
                    // The accepted range is 0 to 15, the channel number carried in the low four
                    // bits of a status byte; MidiMessage compares it with that nibble of incoming
                    // program changes. Any other value throws before the field or the event
                    // changes.
                    if (value < 0 || value > 15)
                        throw new System.OverflowException("Value has to be between 1 to 16");
                    this._MidiChannel = value;
                    if (null != OnMidiInChannelChange)
                        OnMidiInChannelChange(this, new EventArgsValue<int>(this._MidiChannel));
                }
            }
        }

        private string _MidiOutRouteName = "Default";
        public string MidiOutRouteName
        {
            get { return this._MidiOutRouteName; }
            set
            {
                if (value != this._MidiOutRouteName)
                {
                    this._MidiOutRouteName = value;
                    // Before SoundSettings is set, for example while the XML serializer fills the
                    // object, only the name is stored. Afterwards the module unregisters and
                    // registers again under the new route, which raises OnMidiOutDeviceChange
                    // twice.
                    if (this._SoundSettings != null)
                    {
                        this.SetMidiOutDevice(false);
                        this.SetMidiOutDevice(true);
                    }
                }
            }
        }

        [XmlIgnore]
        public System.Action<ISound> OnMidiOutRouteNamesChange;

        [XmlIgnore]
        public Events.Action<ISound, bool> OnMidiOutDeviceChange;

        public void SendEventMidiOutDeviceChange()
        {
            if (this.OnMidiOutDeviceChange != null)
                this.OnMidiOutDeviceChange(this, this._MidiOutDevice != null);
        }

        private IMidiMessage _MidiOutDevice=null;

        /// <summary>
        /// Adding asks SoundSettings.MidiOut for the device of the current route and sends it the
        /// selected preset. Removing clears the field before unregistering. Either way listeners
        /// learn whether a device is now present; _SoundSettings must be non-null.
        /// </summary>
        private void SetMidiOutDevice(bool add)
        {
            if (add)
            {
                this._MidiOutDevice = this._SoundSettings.MidiOut.Register(this.MidiOutRouteName, this);
                this.SetParameterMidiOutDevice();
            }
            else
            {
                this._MidiOutDevice = null;
                this._SoundSettings.MidiOut.UnRegister(this);
            }
            this.SendEventMidiOutDeviceChange();
        }

        [XmlIgnore]
        public System.EventHandler OnMidiOutChannelChange;

        private int _MidiOutChannel = 0;
        public int MidiOutChannel
        {
            get { return this._MidiOutChannel; }
            set
            {
                if (value != this._MidiOutChannel)
                {
                    // Same 0 to 15 range as MidiChannel. A change resends the selected preset, so
                    // the device receives the program change on the new channel.
                    if (value < 0 || value > 15)
                        throw new System.OverflowException("Value has to be between 1 to 16");

                    this._MidiOutChannel = value;
                    this.SetParameterMidiOutDevice();

                    if (this.OnMidiOutChannelChange != null)
                        this.OnMidiOutChannelChange(this, new EventArgsValue<int>(this._MidiOutChannel));
                }
            }
        }

        /// <summary>
        /// Sends status 0xC0 plus the out channel, with the preset index as data; e.g. channel 2
        /// and preset 5 give 0xC2, 0x05, 0x00. Nothing is sent without a device or while no preset
        /// is selected (index -1).
        /// </summary>
        private void SetParameterMidiOutDevice()
        {
            // The field is read once. A concurrent Message(Midi_OpenMidiOut, false) that clears it
            // therefore cannot null the device between the check and the call.
            IMidiMessage d = this._MidiOutDevice;
            if (d != null)
            {
                // Send Program Change
                if (this._Presets != null && this._Presets.SelectedIndex != -1)
                    d.MidiMessage((byte)(0xc0 + this._MidiOutChannel), (byte)this._Presets.SelectedIndex, 0);
            }
        }

        [XmlIgnore]
        public ISoundGenerator.MidiShortMessageHandler MidiShortMessageHandler;

        /// <summary>
        /// Reached through Program.MainForm.BeginInvoke from MidiMessage, so the preset index
        /// changes on the form's thread and not on the thread that delivered the MIDI message.
        /// </summary>
        private void MIDIPresetSelect_Invoke(int preset)
        {
            this.Presets.SelectedIndex = preset;
        }

        /// <summary>
        /// Callback the voice list invokes for each voice message. The handler receives every
        /// message; the output device receives them only while one is registered.
        /// </summary>
        private void MidiInMessageVoice(int status, byte data1, byte data2, int voice)
        {
            if (this.MidiShortMessageHandler != null)
            {
                this.MidiShortMessageHandler(status, data1, data2, voice);
            }

            IMidiMessage d = this._MidiOutDevice;
            // Wenn ein MidiOutDevice vorhanden ist dann ausgeben.
            if (d != null)
            {
                int c = status & MIDI.Messages.ChannelMessageFilter;

                // While muted only note-offs pass, so keys held when mute was switched on still
                // get released on the device.
                if (this.Mute == false || c == MIDI.Messages.NoteOff)
                {
                    if (c == MIDI.Messages.NoteOn || c == MIDI.Messages.NoteOff)
                    {
                        // Shifts the note number of note-on and note-off by TuneMidiNoteTable only
                        // when the result stays within 0 to 127. E.g. note 60 with +12 becomes 72,
                        // but note 120 with +12 (132) is sent unchanged as 120. Both kinds get the
                        // same shift, so a note-off matches its note-on as long as the offset is
                        // not changed in between.
                        int p = (int)data1 + this.TuneMidiNoteTable;
                        if (-1 < p && p < 128)
                            data1 = (byte)p;
                    }
                    d.MidiMessage((byte)status, data1, data2);
                }
            }
        }

        /// <summary>
        /// Entry point for incoming short messages. Velocity scaling, channel transform and voice
        /// allocation run under the lock on the voice list, which the Voices setter also takes, so
        /// a re-initialisation cannot interleave with an entry.
        /// </summary>
        public void MidiMessage(byte status, byte data1, byte data2)
        {
            // inStatus keeps the untransformed status for the program-change test after the lock.
            // E.g. 0xC3 while MidiChannel is 3 and MIDIProgramChangeEnable is true selects preset
            // data1.
            byte inStatus = status;
            MidiNoteVoiceList b;
            lock (b = this._MidiNoteVoiceList)
            {
                int c = status & MIDI.Messages.ChannelMessageFilter;
                // Only note-on velocity is scaled; every other message keeps its data2.
                if (c == MIDI.Messages.NoteOn)
                    data2 = (byte)((float)data2 * this.Volume);

                // status is replaced before voice allocation, and the program change test below
                // reads the original value.
                status = MIDI.Messages.TransformMidiChannelMessage(status, this.MidiOutChannel);

                this._MidiNoteVoiceList.MidiShortMessageEntry(status, data1, data2, this.MidiInMessageVoice);
            }

            // MIDI Preset ActivePreset
            if (this.MIDIProgramChangeEnable && (inStatus & MIDI.Messages.ChannelMessageFilter) == MIDI.Messages.ProgramChange && ((int)(inStatus & 0x0f)) == this.MidiChannel)
                Program.MainForm.BeginInvoke((System.Action<int>)this.MIDIPresetSelect_Invoke, new object[] { (int)data1 });
        }

        [XmlIgnore]
        public System.EventHandler OnVoicesChange;
        private int _Voices = VoiceDefaultValue;
        private MidiNoteVoiceList _MidiNoteVoiceList = new MidiNoteVoiceList(VoiceDefaultValue);

        public int Voices
        {
            get { return this._Voices; }
            set
            {
                if (this._Voices != value)
                {
                    // Voices is serialized, so loading a file whose stored count differs from 8
                    // re-initialises the voice list through this setter.
                    this._Voices = value;
                    MidiNoteVoiceList b;
                    lock (b = this._MidiNoteVoiceList)
                    {
                        this._MidiNoteVoiceList.Init(this._Voices);
                    }

                    if (OnVoicesChange != null)
                        OnVoicesChange(this, new EventArgsValue<int>(this._Voices));
                }
            }
        }

        private bool _MIDIProgramChangeEnable = true;
        public bool MIDIProgramChangeEnable
        {
            get { return this._MIDIProgramChangeEnable; }
            set
            {
                if (this._MIDIProgramChangeEnable != value)
                {
                    this._MIDIProgramChangeEnable = value;
                }
            }
        }

        public bool PresetDock = false;

        public int PresetWidth = -1;

        private Presets _Presets = null;

        public Presets Presets
        {
            get { return this._Presets; }
            set { this._Presets = value; }
        }

        /// <summary>
        /// Attached in Create; a preset selection forwards the new program change to the output
        /// device.
        /// </summary>
        private void OnPresetSelect(int preset)
        {
            this.SetParameterMidiOutDevice();
        }

        private void OnPresetSave(int preset)
        {
        }

        private void OnPresetIndex(int oldIndex, int newIndex)
        {
        }

        private int _TuneMidiNoteTable = 0;

        /// <summary>
        /// Whole note-number offset used in MidiInMessageVoice; any int is accepted, and notes it
        /// would push outside 0 to 127 are sent unshifted.
        /// </summary>
        public int TuneMidiNoteTable
        {
            get { return this._TuneMidiNoteTable; }
            set
            {
                if (value != this._TuneMidiNoteTable)
                {
                    this._TuneMidiNoteTable = value;
                }
            }
        }

        public double TuneFineMidiNoteTable
        {
            get { return 0; }
            set { }
        }

        public MidiNoteTable MidiNoteTable
        {
            get { return null; }
            set { }
        }

        public NoteRange Range;

        public bool KeyboardShow = true;

        public int KeyboardHeight = 120;

        private SoundSettings _SoundSettings = null;

        public bool Slide = true;

        private int _KeyWidth = 16;
        public int KeyWidth
        {
            get { return this._KeyWidth; }
            set
            {
                if (value != this._KeyWidth)
                {
                    // Smallest accepted key width is 8; smaller values throw and keep the old
                    // width.
                    if (value < 8)
                        throw new System.OverflowException("Key width must be higher 7");
                    this._KeyWidth = value;
                }
            }
        }

        [XmlIgnore]
        public SoundSettings SoundSettings
        {
            get { return this._SoundSettings; }
            set
            {
                // Assigning registers at once under the current route name; the value must be
                // non-null because registration reads its MidiOut.
                this._SoundSettings = value;
                this.SetMidiOutDevice(true);
            }
        }

        public void CreateSound(bool createAlways)
        {
        }

        public MidiSoundModule()
        {
        }

        /// <summary>
        /// Called once when created.
        /// </summary>
        /// <param name="stream"></param>
        public void Create(bool stream)
        {
            // A new module (stream false) gets fresh presets and range, and the presets receive
            // the instrument list. When stream is true they must already exist, e.g. filled by
            // deserialization, and only Presets.Create(true) runs. The preset event handlers are
            // attached in both cases.
            if (!stream)
            {
                this._Presets = new Presets();
                this.Range = new NoteRange();
            }

            this._Presets.Create(stream);

            if (!stream)
            {
                this._Presets.PresetList = MIDI.General.GetInstrumentPercussion(true);
            }

            this._Presets.OnPresetSelect += OnPresetSelect;
            this._Presets.OnPresetSave += OnPresetSave;
            this._Presets.OnPresetIndex += OnPresetIndex;
        }

        /// <summary>
        /// Unregisters from the MIDI out router and raises OnMidiOutDeviceChange with false.
        /// </summary>
        public void Close()
        {
            this.SetMidiOutDevice(false);
        }

        /// <summary>
        /// Call the message
        /// </summary>
        /// <param name="msg">Message number</param>
        /// <param name="param">An object</param>
        public void Message(int msg, object param)
        {
            // Midi_RefreshRouteName means the available route names changed; the only action is
            // to notify listeners.
            if (msg == (int)VSynth.Msg.Midi_RefreshRouteName)
            {
                if (this.OnMidiOutRouteNamesChange != null)
                    this.OnMidiOutRouteNamesChange(this);
                return;
            }
            else if (msg == (int)VSynth.Msg.Midi_OpenMidiOut)
            {
                // Midi_OpenMidiOut carries a bool. True registers again under the current route
                // name. False only drops the reference: it does not unregister, send a program
                // change or raise OnMidiOutDeviceChange.
                bool add = (bool)param;
                if (add)
                {
                    this._MidiOutDevice = this._SoundSettings.MidiOut.Register(this.MidiOutRouteName, this);
                }
                else
                {
                    this._MidiOutDevice = null;
                }
            }
        }

        /// <summary>
        /// Save the sound file.
        /// </summary>
        /// <returns>For applications to manage this behavior please send the result:
        /// DialogResult.Cancel: To indicate that the save was canceled from the application</returns>
        public DialogResult Save(bool saveAs)
        {
            // Without registration nothing is written. OK in the message box opens the buy dialog,
            // and the method returns OK whichever button was pressed.
            if (Program.InfoSettings.Reg == false)
            {
                if (MessageBox.Show("Save is not available!\nTo activate the Save functionality, VSynth has to be registered!", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK)
                    Program.MainForm.BuyToolStripMenuItem_Click(this, EventArgs.Empty);
                return DialogResult.OK;
            }

            string sFileName = this.FileName;

            // Wenn keine Directory vorhanden ist.
            string s = System.IO.Path.GetDirectoryName(sFileName);
            // A name without a directory, such as the default "MidiSound", forces the dialog.
            if (string.IsNullOrEmpty(s) == true)
                saveAs = true;

            DialogResult r = DialogResult.OK;
            if (saveAs == true)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                if (Program.MainForm.AppSettings.OpenSaveDialogSettings != null)
                    Program.MainForm.AppSettings.OpenSaveDialogSettings.SetToForm(dlg);

                dlg.FileName = System.IO.Path.GetFileName(sFileName);
                dlg.Filter = ConstantsFile.AddDialogFilter(dlg.Filter, ConstantsFile.GetFilterExtensionMidiSound());
                r = dlg.ShowDialog(Program.MainForm);
                // The dialog's settings are kept for the next dialog. A cancelled dialog empties
                // the name, so nothing is written and the dialog's result is returned.
                if (r == DialogResult.OK)
                {
                    Program.MainForm.AppSettings.OpenSaveDialogSettings = new FileDialogSettings(dlg);

                    sFileName = dlg.FileName;
                }
                else
                    sFileName = string.Empty;
            }

            if (string.IsNullOrEmpty(sFileName) == false)
            {
                // The name is assigned before writing, so OnFileNameChange fires even if the write
                // then fails.
                this.FileName = sFileName;

                try
                {
                    Program.MainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    FileData fd = new FileData();
                    fd.Type = "MidiSound";
                    // Serializes the whole module: every public field and property not marked
                    // XmlIgnore, such as Volume, the channels, the route name, Voices, Presets and
                    // the keyboard layout fields.
                    XmlSerializer xs = new XmlSerializer(typeof(MidiSoundModule));
                    fd.WriteCompressToFile(this.FileName, xs, this);

                    // Only a save under a chosen name enters the recent files; Changed is cleared
                    // only once the write has succeeded.
                    if (saveAs == true)
                        Program.MainForm.WorkspaceControl.FileUserControl.FileSettings.RecentFiles.AddFile(this.FileName);

                    this.Changed = false;
                }
                catch (Exception ex)
                {
                    // Errors are reported through Program.AddMessage and turned into Cancel so the
                    // caller sees that the save failed.
                    Program.MainForm.Cursor = System.Windows.Forms.Cursors.Default;

                    Program.AddMessage("Save Midisound File: " + this.FileName, ex, true);
                    r = DialogResult.Cancel;
                }
                finally
                {
                    Program.MainForm.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            return r;
        }
    }
}
