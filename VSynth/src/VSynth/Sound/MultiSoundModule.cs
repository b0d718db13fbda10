/*
 * Wraps one SoundModule inside a MultiSoundModules collection. Its own settings (mute, volume,
 * coarse and fine tune, selected preset) are kept in CurrentMember and combined with the
 * collection's values before being pushed to the module. The SoundModule setter hooks the module's
 * events, and the handlers relay them through this class's On...Change delegates. Sound generators
 * are requested from MonoPolyModules.CreateSoundGenerator. Its GenerateFinish callback registers
 * the result, or clears it, under the module's SoundId in the collection's RegisterSoundGenerator.
 * Create must run first, because it sets _MultiSoundModules and, when stream is false,
 * CurrentMember, which most members dereference. Presets stores XML deep copies of Member, keyed
 * by preset index.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using VSynth.Sound;
using VSynth.Sound.Generate;
using XmlClasses;
using PropBag;
using SymbolLib.Resources;

namespace VSynth.Sound
{
    public class MultiSoundModule
    {
        private string _Name;
        [XmlIgnore]
        public Events.Action<MultiSoundModule, string> OnNameChange;
        [XmlIgnore]
        public string AbsoluteFileName;
        public string RelativeFileName;
        public bool OpenAsFile;
        public Member CurrentMember;

        private SoundModule _SoundModule;
        private MultiSoundModules _MultiSoundModules;

        public string Name
        {
            get { return _Name; }
            // OnNameChange fires only when the name actually changes. Create assigns _Name
            // directly, so naming from the file does not raise it.
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    if (OnNameChange != null)
                        OnNameChange(this, _Name);
                }
            }
        }

        private void OnMuteSoundModuleChange(ISound sound, bool mute)
        {
            // Muting clears the registered generator for this SoundId. Unmuting rebuilds a
            // generator through CreateSound, which does nothing while CurrentMember.Mute is still
            // true.
            if (mute)
            {
                _MultiSoundModules.RegisterSoundGenerator.SoundGeneratorUpdate(_SoundModule.SoundId, null);
            }
            else
                CreateSound(false);

            if (OnMuteChange != null)
                OnMuteChange(this, mute);
        }

        public void MuteUpdate()
        {
            // The module is muted when either this member or the whole collection is muted. For
            // example, a member with Mute false inside a muted collection stays silent.
            if (_SoundModule != null)
                _SoundModule.Mute = CurrentMember.Mute || _MultiSoundModules.Mute;
        }

        [XmlIgnore]
        public bool Mute
        {
            get { return CurrentMember.Mute; }
            set
            {
                CurrentMember.Mute = value;
                MuteUpdate();
            }
        }

        [XmlIgnore]
        public Events.Action<MultiSoundModule, bool> OnMuteChange;

        /// <summary>
        /// Takes the collection volume as a factor on the member volume. For example, member volume
        /// 0.5 with a value of 0.8 gives the module 0.4.
        /// </summary>
        public double VolumeRange
        {
            set
            {
                if (_SoundModule != null)
                    _SoundModule.Volume = CurrentMember.Volume * value;
            }
        }

        private void OnVolumeSoundModuleChange(SoundModule soundModule, double volume)
        {
            // The relayed value is the member volume, not the combined volume the module reports.
            if (OnVolumeChange != null)
                OnVolumeChange(this, Volume);
        }


        [XmlIgnore]
        public Events.Action<MultiSoundModule, double> OnVolumeChange;

        [XmlIgnore]
        public double Volume
        {
            get { return CurrentMember.Volume; }
            // Only CurrentMember.Volume is stored. The module gets it multiplied by the collection
            // volume, in the same way as VolumeRange.
            set
            {
                CurrentMember.Volume = value;
                if (_SoundModule != null)
                    _SoundModule.Volume = value * _MultiSoundModules.Volume;
            }
        }

        public int Voices
        {
            set
            {
                // The old generator is dropped before the voice count changes, and a new one is
                // requested with the new count. An unchanged count does nothing.
                if (_SoundModule != null)
                    if (_SoundModule.Voices != value)
                    {
                        _SoundModule.SoundGenerator = null; 
                        _SoundModule.Voices = value;
                        CreateSound(false);
                    }
            }
        }

        [XmlIgnore]
        public int TuneMidiNoteTable
        {
            // Reads 0 and ignores writes when no module is loaded. CurrentMember is updated only
            // when the module raises OnTuneChange.
            get { return _SoundModule == null ? 0 : _SoundModule.TuneMidiNoteTable; }
            set
            {
                if (_SoundModule != null)
                    _SoundModule.TuneMidiNoteTable = value;
            }
        }

        private void OnTuneSoundModuleChange(object sender, EventArgs e)
        {
            CurrentMember.TuneMidiNoteTable = _SoundModule.TuneMidiNoteTable;
            if (OnTuneChange != null)
                OnTuneChange(sender, e);
        }

        [XmlIgnore]
        public EventHandler OnTuneChange;

        public void UpdateTuneFineMidiNoteTable()
        {
            // The module's fine tune is the sum of the member and collection values. For example,
            // 0.25 plus -0.1 gives 0.15.
            if (_SoundModule != null)
                _SoundModule.TuneFineMidiNoteTable = TuneFineMidiNoteTable + _MultiSoundModules.TuneFineMidiNoteTable; // Sum Devices
        }

        private void TuneFineChange(SoundModule soundModule, double tune)
        {
            // Relays the member's own fine tune, not the summed value the module uses.
            if (OnTuneFineChange != null)
                OnTuneFineChange(this, TuneFineMidiNoteTable);
        }

        [XmlIgnore]
        public double TuneFineMidiNoteTable
        {
            get { return CurrentMember.TuneFineMidiNoteTable; }
            set
            {
                // Equal values are skipped, so the module is not rewritten when nothing changed.
                if (CurrentMember.TuneFineMidiNoteTable != value)
                {
                    CurrentMember.TuneFineMidiNoteTable = value;
                    UpdateTuneFineMidiNoteTable();
                }
            }
        }

        [XmlIgnore]
        public Events.Action<MultiSoundModule, double> OnTuneFineChange;

        public int MidiChannel
        {
            set { if (_SoundModule != null) _SoundModule.MidiChannel = value; }
        }

        public void MidiInMessage(int status, byte data1, byte data2, int voice)
        {
            // MIDI messages are dropped when no module is loaded, no generator exists, or the
            // generator reports IsWorking as false.
            if (_SoundModule != null)
            {
                ISoundGenerator mPSM = _SoundModule.SoundGenerator;
                if (mPSM != null && mPSM.IsWorking)
                {
                    mPSM.MidiShortMessage(status, data1, data2, voice);
                }
            }
        }

        public Presets SoundModulePresets
        {
            get { return _SoundModule == null ? null : _SoundModule.Presets; }
        }

        /// <summary>
        /// Holds snapshots of CurrentMember saved under a preset index. This is separate from
        /// SoundModulePresets, which lists the module's own presets.
        /// </summary>
        public XmlDictionary<int, Member> Presets;

        public int SoundModuleSelectedPreset
        {
            set { if (_SoundModule != null) _SoundModule.Presets.SelectedIndex = value; }
        }

        private void OnPresetSoundModuleSelectChange(int preset)
        {
            // The selected preset is stored in the member first. A generator rebuild follows only
            // when SetPresetModules returns true.
            CurrentMember.SelectedPreset = preset;

            if (_SoundModule.SetPresetModules(preset))
                CreateSound(false);
        }

        private void SetValidPresets()
        {
            if (Presets == null)
                Presets = new XmlDictionary<int, Member>();
        }

        public void PresetSelect(int preset)
        {
            if (Presets != null)
                if (Presets.ContainsKey(preset))
                {
                    // A copy is taken so that later changes to CurrentMember leave the stored
                    // preset intact. An index with no saved entry is ignored.
                    CurrentMember = Utilities.DeepCopy.CopyAsXml(Presets[preset]);
                    SetMemberToSoundModule();
                }
        }

        public void PresetSave(int preset)
        {
            SetValidPresets();
            // Presets is created on first save. An existing entry at the same index is
            // overwritten.
            Presets[preset] = Utilities.DeepCopy.CopyAsXml(CurrentMember);
        }

        public void PresetIndex(int oldIndex, int newIndex)
        {
            if (Presets != null)
                Presets.Change(oldIndex, newIndex);
        }

        public void PresetMerge(Presets presets)
        {
            if (Presets != null)
            {
                // Drops every saved entry for which the module's presets report ExistPreset as
                // false. When nothing is left, Presets returns to null, the same state as before
                // any save.
                Presets.RemoveAll(n => !presets.ExistPreset(n));
                if (Presets.Count == 0)
                    Presets = null;
            }
        }

        public SoundModule GetSoundModule()
        {
            return _SoundModule;
        }

        public SoundModule SoundModule
        {
            // The getter returns null while OpenAsFile is true. GetSoundModule returns the module
            // either way. The setter closes the old module, unhooks its events, and calls
            // Create(true) on the new one before hooking it. Close reads _MultiSoundModules, so
            // the collection must already be set.
            get { return OpenAsFile ? null : _SoundModule; }
            set
            {
                Close();
                if (_SoundModule != null)
                {
                    _SoundModule.OnMuteChange -= OnMuteSoundModuleChange;
                    _SoundModule.OnVolumeChange -= OnVolumeSoundModuleChange;
                    _SoundModule.OnTuneChange -= OnTuneSoundModuleChange;
                    _SoundModule.OnTuneFineChange -= TuneFineChange;
                    _SoundModule.Presets.OnPresetSelect -= OnPresetSoundModuleSelectChange;
                }
                _SoundModule = value;
                if (_SoundModule != null)
                {
                    _SoundModule.Create(true);
                    _SoundModule.OnMuteChange += OnMuteSoundModuleChange;
                    _SoundModule.OnVolumeChange += OnVolumeSoundModuleChange;
                    _SoundModule.OnTuneChange += OnTuneSoundModuleChange;
                    _SoundModule.OnTuneFineChange += TuneFineChange;
                    _SoundModule.Presets.OnPresetSelect += OnPresetSoundModuleSelectChange;
                }
            }
        }

        private void GenerateFinish(MonoPolyModules.CreateContext createContext)
        {
            // An exception from creation is logged and treated as a failure. A missing generator
            // with no exception is also a failure.
            bool failed = createContext.Exception != null;
            if (failed)
            {
                Program.AddMessage("Create Sound", createContext.Exception, false);
            }
            else if (createContext.SoundGenerator != null)
            {
                // A generator is installed unless Same is true and the registry already holds one
                // for this SoundId. In that case the existing registration stays as it is.
                if (!createContext.Same || !_MultiSoundModules.RegisterSoundGenerator.SoundGeneratorExist(_SoundModule.SoundId))
                {
                    _SoundModule.SoundGenerator = createContext.SoundGenerator;
                    _MultiSoundModules.RegisterSoundGenerator.SoundGeneratorUpdate(_SoundModule.SoundId, createContext.SoundGenerator);
                }
            }
            else
                failed = true;

            if (failed)
            {
                // On failure, both the module and the registry lose their generator, so no stale
                // generator stays in use.
                _SoundModule.SoundGenerator = null;
                _MultiSoundModules.RegisterSoundGenerator.SoundGeneratorUpdate(_SoundModule.SoundId, null);
            }
        }

        public void CreateSound(bool createAlways)
        {
            // Nothing is requested while the member is muted or no module is loaded. The result
            // arrives through GenerateFinish.
            if (!Mute && _SoundModule != null)
            {
                MonoPolyModules.CreateSoundGenerator(new MonoPolyModules.CreateContext
                {
                    SoundModule = _SoundModule,
                    OnFinish = GenerateFinish
                });
            }
        }

        public void Close()
        {
            if (_SoundModule != null)
            {
                _SoundModule.Close();
                // After the module is closed, its registry slot is cleared so the collection no
                // longer holds its generator.
                _MultiSoundModules.RegisterSoundGenerator.SoundGeneratorUpdate(_SoundModule.SoundId, null);
            }
        }

        public PropertyBag GetProperties()
        {
            // The bag exposes only the Name property. Reads and writes go through the two handlers
            // below to the Name property.
            var bag = new PropertyBag();
            bag.GetValue += EventHandlerOnGetValue;
            bag.SetValue += EventHandlerOnSetValue;
            var nameSpec = new PropertySpec(SymbolLib.Resources.Strings.Name, typeof(string));
            bag.Properties.Add(nameSpec);
            return bag;
        }

        private void EventHandlerOnGetValue(object sender, PropertySpecEventArgs e)
        {
            if (e.Property.Name == SymbolLib.Resources.Strings.Name)
                e.Value = Name;
        }

        private void EventHandlerOnSetValue(object sender, PropertySpecEventArgs e)
        {
            if (e.Property.Name == SymbolLib.Resources.Strings.Name)
                Name = (string)e.Value;
        }

        public MultiSoundModule()
        {
        }

        public static SoundModule CreateSoundModule(string fileName, out string message)
        {
            // Errors are not thrown. Any exception while reading the compressed file returns null,
            // with the exception text in message. Success returns an empty message.
            try
            {
                SoundModule soundModule = Utilities.FileData.ReadCompressFile<SoundModule>(fileName, Global.gXmlSerializerSymbols);
                message = string.Empty;
                return soundModule;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return null;
        }

        public string Create(bool stream, MultiSoundModules multiSoundModules)
        {
            _MultiSoundModules = multiSoundModules;
            string message = string.Empty;
            // When stream is true, CurrentMember is kept and a module file is loaded only if
            // OpenAsFile is true. When stream is false, the member is reset to defaults and the
            // file is always loaded.
            if (stream)
            {
                if (OpenAsFile)
                    SoundModule = CreateSoundModule(AbsoluteFileName, out message);
            }
            else
            {
                CurrentMember = new Member();
                SoundModule = CreateSoundModule(AbsoluteFileName, out message);
            }

            if (string.IsNullOrEmpty(_Name))
                _Name = Path.GetFileNameWithoutExtension(AbsoluteFileName);

            if (_SoundModule != null)
                SetMemberToSoundModule();

            return message;
        }

        private void SetMemberToSoundModule()
        {
            if (_SoundModule != null)
            {
                // Pushes every member setting to the module, combining volume, fine tune and mute
                // with the collection values in the same way as the individual setters.
                _SoundModule.Voices = _MultiSoundModules.Voices;
                _SoundModule.Volume = CurrentMember.Volume * _MultiSoundModules.Volume;
                _SoundModule.TuneMidiNoteTable = CurrentMember.TuneMidiNoteTable;
                _SoundModule.TuneFineMidiNoteTable = CurrentMember.TuneFineMidiNoteTable + _MultiSoundModules.TuneFineMidiNoteTable;
                _SoundModule.Presets.SelectedIndex = CurrentMember.SelectedPreset;
                _SoundModule.Mute = _MultiSoundModules.Mute || CurrentMember.Mute;
            }
        }

        /// <summary>
        /// Holds the per-module settings that are serialized and stored as preset snapshots. Volume
        /// starts at 0.5.
        /// </summary>
        public class Member
        {
            public bool Mute;
            public int TuneMidiNoteTable;
            public double TuneFineMidiNoteTable;
            public int SelectedPreset;
            public double Volume = 0.5;
        }
    }
}
