/*
 * Holds a set of sound modules played together as one multi-sound and forwards shared settings to
 * each of them. Most property setters act only when the value differs, push it to every
 * MultiSoundModule in SoundModules and then raise the matching event. Incoming MIDI short messages
 * are assigned to voices by a MidiNoteVoiceList and then dispatched to all modules. The same lock
 * guards that list as well as insertions, removals and reorders of SoundModules. Create builds or
 * restores the presets, wires preset events and initializes each module; Save writes the whole
 * object as compressed XML, with module paths stored relative to the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using BaseLib;
using System.Xml.Serialization;
using static MIDI.Note;

namespace VSynth.Sound
{
    public class MultiSoundModules : ISound, MIDI.IMidiMessage, Events.IMessage
    {
        /// <summary>
        /// Initial voice count, used for both _Voices and the voice list.
        /// </summary>
        private const int VoiceDefaultValue = 8;


        [XmlIgnore]
        public Events.Action<ISound, string> OnFileNameChange;
        [XmlIgnore]
        public EventHandler OnChanged;
        bool _Changed = false;
        [XmlIgnore]
        public Events.Action<ISound, bool> OnMuteChange;
        bool _Mute = false;
        [XmlIgnore]
        public Events.Action<MultiSoundModules, double, double> OnVolumeRangeChange;
        [XmlIgnore]
        public EventHandler OnVolumeChange;
        [XmlIgnore]
        public EventHandler OnMidiChannelChange;
        int _MidiChannel = 0;
        [XmlIgnore]
        public ISoundGenerator.MidiShortMessageHandler MidiShortMessageHandler;

        [XmlIgnore]
        public EventHandler OnVoicesChange;

        string _FileName = "MultiSound";
        [XmlIgnore]
        public string FileName { get { return _FileName; } set { if (_FileName != value) { _FileName = value; CallFileNameChange(); } } }
        public void CallFileNameChange()
        {
            if (OnFileNameChange != null) OnFileNameChange(this, _FileName);
        }
        [XmlIgnore]
        public bool Changed { get { return _Changed; } set { if (_Changed != value) { _Changed = value; if (OnChanged != null) OnChanged(this, new Events.EventArgsValue<bool>(_Changed)); } } }
        /// <summary>
        /// Each module's MuteUpdate runs before OnMuteChange fires.
        /// </summary>
        [XmlIgnore]
        public bool Mute { get { return _Mute; } set { if (_Mute != value) { _Mute = value; if (SoundModules != null) SoundModules.ForEach(delegate(MultiSoundModule s) { s.MuteUpdate(); }); if (OnMuteChange != null) OnMuteChange(this, _Mute); } } }

        double _VolumeRange = 1.0;
        /// <summary>
        /// VolumeRange only stores the value and reports the old and new values to
        /// OnVolumeRangeChange; it is not passed to the modules.
        /// </summary>
        public double VolumeRange
        {
            get { return _VolumeRange; }
            set
            {
                if (_VolumeRange != value)
                {
                    double old = _VolumeRange;
                    _VolumeRange = value;
                    if (OnVolumeRangeChange != null)
                        OnVolumeRangeChange(this, old, _VolumeRange);
                }
            }
        }
        double _Volume = 0.5;
        public double Volume
        {
            get { return _Volume; }
            set
            {
                if (_Volume != value)
                {
                    _Volume = value;
                    // The group volume is written into each module's VolumeRange property, not
                    // into a module volume.
                    if (SoundModules != null) SoundModules.ForEach(delegate(MultiSoundModule s) { s.VolumeRange = _Volume; } );
                    if (OnVolumeChange != null) OnVolumeChange(this, new Events.EventArgsValue<double>(_Volume));
                }
            }
        }

        public int MidiChannel
        {
            get { return _MidiChannel; }
            set
            {
                if (value != _MidiChannel)
                {
                    // Channels are zero-based here: 0 to 15 are accepted, and anything else throws
                    // OverflowException before the field changes.
                    if (value < 0 || value > 15)
                        throw new OverflowException("Value has to be between 1 to 16");
                    _MidiChannel = value;
                    // SoundModules is not null-checked here, so Create must have run before the
                    // channel is changed.
                    SoundModules.ForEach(delegate(MultiSoundModule s) { s.MidiChannel = _MidiChannel; } );
                    if (OnMidiChannelChange != null) OnMidiChannelChange(this, new Events.EventArgsValue<int>(_MidiChannel));
                }
            }
        }

        /// <summary>
        /// Runs on the main form's thread through BeginInvoke from MidiMessage; the program-change
        /// data byte becomes the preset index.
        /// </summary>
        void MIDIPresetSelect_Invoke(int preset)
        {
            Presets.SelectedIndex = preset;
        }

        /// <summary>
        /// Callback for the voice list: the raw status and data bytes, together with the resolved
        /// voice number, go to every module and then to the optional external handler.
        /// </summary>
        private void MidiInMessageVoice(int status, byte data1, byte data2, int voice)
        {
            foreach (MultiSoundModule s in SoundModules)
            {
                s.MidiInMessage(status, data1, data2, voice);
            }
            if (MidiShortMessageHandler != null)
                MidiShortMessageHandler(status, data1, data2, voice);
        }

        /// <summary>
        /// Assigns incoming notes to voices, and also serves as the lock object for voice dispatch
        /// and for changes to SoundModules.
        /// </summary>
        MidiNoteVoiceList _MidiNoteVoiceList = new MidiNoteVoiceList(VoiceDefaultValue);

        public void MidiMessage(byte status, byte data1, byte data2)
        {
            // Voice assignment and dispatch run under the lock, so they never overlap with Add,
            // Remove, ChangeIndex or a Voices change.
            lock (_MidiNoteVoiceList)
            { _MidiNoteVoiceList.MidiShortMessageEntry(status, data1, data2, MidiInMessageVoice); }

            // A high nibble of 0xC0 (192) marks a MIDI Program Change, and the low nibble is its
            // channel, compared with the zero-based MidiChannel; e.g. status 0xC2 with MidiChannel
            // 2 and data1 5 selects preset 5.
            if ((status & 0xF0) == 192 && MIDIProgramChangeEnable)
                if ((status & 0xF) == MidiChannel)
                {
                    // BeginInvoke queues the preset change on the UI thread without blocking the
                    // MIDI caller.
                    Program.MainForm.BeginInvoke(new Action<int>(MIDIPresetSelect_Invoke), new object[] { data1 });
                }
        }

        int _Voices = VoiceDefaultValue;

        public int Voices
        {
            get { return _Voices; }
            set
            {
                if (_Voices != value)
                {
                    _Voices = value;
                    lock (_MidiNoteVoiceList)
                    {
                        // Modules and the voice list are reinitialized together under the lock, so
                        // no message is dispatched between the two updates.
                        if (SoundModules != null) SoundModules.ForEach(delegate(MultiSoundModule s) { s.Voices = _Voices; } );
                        _MidiNoteVoiceList.Init(_Voices);
                    }
                    if (OnVoicesChange != null) OnVoicesChange(this, new Events.EventArgsValue<int>(_Voices));
                }
            }
        }

        bool _MIDIProgramChangeEnable = true;
        public bool MIDIProgramChangeEnable
        {
            get { return _MIDIProgramChangeEnable; }
            set { if (_MIDIProgramChangeEnable != value) { _MIDIProgramChangeEnable = value; } }
        }
        Presets _Presets;
        public Presets Presets
        {
            get { return _Presets; }
            set { _Presets = value; }
        }
        void OnPresetSelect(int preset)
        {
            SoundModules.ForEach(delegate(MultiSoundModule s) { s.PresetSelect(preset); });
        }
        void OnPresetSave(int preset)
        {
            SoundModules.ForEach(delegate(MultiSoundModule s) { s.PresetSave(preset); });
        }
        void OnPresetIndex(int oldIndex, int newIndex)
        {
            SoundModules.ForEach(delegate(MultiSoundModule s) { s.PresetIndex(oldIndex, newIndex); });
        }

        public int TuneMidiNoteTable
        {
            get { return _TuneMidiNoteTable; }
            set
            {
                if (value != _TuneMidiNoteTable)
                {
                    // The group tune is passed on as a difference: going from 2 to 5 adds 3 to
                    // each module's own TuneMidiNoteTable, so their individual offsets are kept.
                    int diff = value - _TuneMidiNoteTable;
                    _TuneMidiNoteTable = value;
                    if (SoundModules != null)
                        SoundModules.ForEach(delegate(MultiSoundModule s) { s.TuneMidiNoteTable += diff; });
                }
            }
        }
        int _TuneMidiNoteTable = 0;
        public double TuneFineMidiNoteTable
        {
            get { return _TuneFineMidiNoteTable; }
            set
            {
                if (value != _TuneFineMidiNoteTable)
                {
                    _TuneFineMidiNoteTable = value;
                    if (SoundModules != null)
                        SoundModules.ForEach(delegate(MultiSoundModule s) { s.UpdateTuneFineMidiNoteTable(); });
                }
            }
        }
        double _TuneFineMidiNoteTable = 0;

        MidiNoteTable _MidiNoteTable;
        public MidiNoteTable MidiNoteTable
        {
            get { return _MidiNoteTable; }
            set { _MidiNoteTable = value; }
        }


        bool _OpenAsFile;
        public bool OpenAsFile
        {
            get { return _OpenAsFile; }
            set
            {
                if (_OpenAsFile != value)
                {
                    _OpenAsFile = value;
                    SoundModules.ForEach(delegate(MultiSoundModule s) { s.OpenAsFile = _OpenAsFile; });
                }
            }
        }
        /// <summary>
        /// Panel and keyboard layout settings stored with the multi-sound; no code in this class
        /// reads them.
        /// </summary>
        public bool PresetDock = false;
        public int PresetWidth = -1;
        public bool KeyboardShow = true;
        public int KeyboardHeight = 120;
        public bool Slide = true;
        public MIDI.NoteRange Range;
        public int KeyWidth
        {
            get { return _KeyWidth; }
            set
            {
                if (value != _KeyWidth)
                {
                    // Widths below 8 throw, and the field keeps its previous value.
                    if (value < 8) throw new OverflowException("Key width must be higher 7");
                    _KeyWidth = value;
                }
            }
        }
        int _KeyWidth = 16;
        [XmlIgnore]
        public Events.Action<MultiSoundModule, int> OnAdd;
        [XmlIgnore]
        public Action<MultiSoundModule> OnRemove;
        [XmlIgnore]
        public Events.Action<MultiSoundModule, int> OnIndexChange;

        public List<MultiSoundModule> SoundModules;
        [XmlIgnore]
        public IRegisterSoundGenerator RegisterSoundGenerator;

        public MultiSoundModules()
        { }

        public void Add(MultiSoundModule soundModuleSettings, int index)
        {
            // An index past the end, or -1, appends: with 3 modules, index 7 becomes 3. The module
            // takes the group's OpenAsFile setting before it is inserted.
            if (index > SoundModules.Count || index == -1)
                index = SoundModules.Count;
            soundModuleSettings.OpenAsFile = OpenAsFile;
            lock (_MidiNoteVoiceList)
            { SoundModules.Insert(index, soundModuleSettings); }
            Changed = true;
            if (OnAdd != null) OnAdd(soundModuleSettings, index);
        }

        public void Remove(MultiSoundModule soundModuleSettings)
        {
            bool removed;
            lock (_MidiNoteVoiceList)
            { removed = SoundModules.Remove(soundModuleSettings); }
            // Changed and OnRemove fire only when the module was actually in the list.
            if (removed)
            {
                Changed = true;
                if (OnRemove != null) OnRemove(soundModuleSettings);
            }
        }

        public void ChangeIndex(MultiSoundModule soundModuleSettings, int index)
        {
            int oldIndex = SoundModules.IndexOf(soundModuleSettings);
            bool moved;
            lock (_MidiNoteVoiceList)
            {
                // A move happens only when the index differs, lies inside the list and the module
                // was found; otherwise nothing changes and no event fires. E.g. with 4 modules,
                // moving index 0 to 3 removes the module, leaving 3 items, then inserts it at 3,
                // the end.
                moved = oldIndex != index && SoundModules.Count > 0 && index < SoundModules.Count && SoundModules.Remove(soundModuleSettings);
                if (moved) SoundModules.Insert(index, soundModuleSettings);
            }
            if (moved)
            {
                Changed = true;
                if (OnIndexChange != null) OnIndexChange(soundModuleSettings, index);
            }
        }

        public void CreateSound(bool createAlways)
        {
            SoundModules.ForEach(delegate(MultiSoundModule s) { s.CreateSound(createAlways); });
        }

        public void Create(bool stream)
        {
            // Deserialization may already have filled SoundModules, so a new list is made only
            // when none exists.
            if (SoundModules == null) SoundModules = new List<MultiSoundModule>();
            if (!stream)
            {
                _Presets = new Presets();
                Range = new MIDI.NoteRange();
            }
            else
            {
                // Loaded files store module paths relative to the multi-sound file; here they are
                // resolved against the directory of FileName into absolute paths.
                foreach (MultiSoundModule sm in SoundModules)
                {
                    string dir = System.IO.Path.GetDirectoryName(FileName) + System.IO.Path.DirectorySeparatorChar;
                    sm.AbsoluteFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(dir, sm.RelativeFileName));
                }
            }
            // From here on, preset select, save and reorder events are forwarded to every module.
            _Presets.Create(stream);
            _Presets.OnPresetSelect += new Action<int>(OnPresetSelect);
            _Presets.OnPresetSave += new Action<int>(OnPresetSave);
            _Presets.OnPresetIndex += new Events.Action<int, int>(OnPresetIndex);
            foreach (MultiSoundModule s in SoundModules)
            {
                // Each module receives this group together with the shared voice count and MIDI
                // channel, and merges its presets into the group's Presets.
                s.Create(stream, this);
                s.Voices = _Voices;
                s.MidiChannel = MidiChannel;
                s.PresetMerge(_Presets);
            }
        }

        public void Close()
        {
            SoundModules.ForEach(delegate(MultiSoundModule s) { s.Close(); });
        }

        /// <summary>
        /// A multi-sound has no single SoundSettings: the getter returns null and assignments are
        /// ignored.
        /// </summary>
        [XmlIgnore]
        public SoundSettings SoundSettings { get { return null; } set { } }

        public void Message(int msg, object param)
        {
        }

        public DialogResult Save(bool saveAs)
        {
            // Without registration, nothing is written: OK in the message box opens the buy
            // dialog, and DialogResult.OK is returned either way.
            if (!Program.InfoSettings.Reg)
            {
                if (MessageBox.Show("Save is not available!\nTo activate the Save functionality, VSynth has to be registered!", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Stop) == DialogResult.OK)
                {
                    Program.MainForm.BuyToolStripMenuItem_Click(this, EventArgs.Empty);
                }
                return DialogResult.OK;
            }
            string fileName = FileName;
            string directoryName = System.IO.Path.GetDirectoryName(fileName);
            // A file name without a directory, such as the default "MultiSound", forces the Save
            // As dialog.
            if (String.IsNullOrEmpty(directoryName))
                saveAs = true;
            DialogResult result = DialogResult.OK;
            if (saveAs)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                if (Program.MainForm.AppSettings.OpenSaveDialogSettings != null) { Program.MainForm.AppSettings.OpenSaveDialogSettings.SetToForm(dlg); }
                dlg.FileName = System.IO.Path.GetFileName(fileName);
                dlg.Filter = ConstantsFile.AddDialogFilter(dlg.Filter, ConstantsFile.GetFilterExtensionMultiSound());
                result = dlg.ShowDialog(Program.MainForm);
                if (result == DialogResult.OK)
                {
                    Program.MainForm.AppSettings.OpenSaveDialogSettings = new BaseLib.Settings.FileDialogSettings(dlg);
                    fileName = dlg.FileName;
                }
                else
                    fileName = string.Empty;
            }
            if (!String.IsNullOrEmpty(fileName))
            {
                // FileName is set before writing, which raises OnFileNameChange even if the write
                // then fails.
                FileName = fileName;
                try
                {
                    Program.MainForm.Cursor = Cursors.WaitCursor;
                    foreach (MultiSoundModule sm in SoundModules)
                    {
                        string dir = System.IO.Path.GetDirectoryName(FileName) + System.IO.Path.DirectorySeparatorChar;
                        Uri uri = new Uri(dir);
                        // Each module's absolute path is stored relative to the target folder;
                        // UnescapeDataString turns URI escapes such as %20 back into plain
                        // characters.
                        sm.RelativeFileName = Uri.UnescapeDataString(uri.MakeRelativeUri(new Uri(sm.AbsoluteFileName)).OriginalString);
                    }
                    Utilities.FileData file = new Utilities.FileData();
                    file.Type = "MultiSound";
                    file.WriteCompressToFile(FileName, Global.gXmlSerializerSymbols, this);
                    // Only Save As adds the file to the recent files list.
                    if (saveAs)
                        Program.MainForm.WorkspaceControl.FileUserControl.FileSettings.RecentFiles.AddFile(FileName);
                    // Changed is cleared only after a successful write.
                    Changed = false;
                }
                catch (Exception exc)
                {
                    // Errors are reported through AddMessage and turn the result into Cancel.
                    Program.MainForm.Cursor = Cursors.Default;
                    Program.AddMessage("Save Multisound File: " + FileName, exc, true);
                    result = DialogResult.Cancel;
                }
                finally
                {
                    Program.MainForm.Cursor = Cursors.Default;
                }
            }
            return result;
        }
    }
}
