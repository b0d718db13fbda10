/*
 * Holds the names of 128 preset slots for one sound and the selected slot, where -1 means none is
 * selected. The methods here raise the matching callback only when something actually changes. The
 * nested action classes wrap select, move and rename so each can be done and undone. The callbacks
 * carry XmlIgnore; PresetList and SelectedIndex are left to the serializer, and Create repairs
 * what comes back.
 */
using System;
using System.Xml.Serialization;
using BaseLib;

namespace VSynth.Sound
{
    /// <summary>
    /// Presets per sound module
    /// </summary>
    public class Presets
    {
        #region SELECTED INDEX
        private int _SelectedIndex = -1;
        [XmlIgnore]
        public Action<int> OnPresetSelect;
        public void CallPresetSelect()
        {
            if (OnPresetSelect != null)
            {
                OnPresetSelect(_SelectedIndex);
            }
        }
        /// <summary>
        /// Only a different value is stored and raises OnPresetSelect.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _SelectedIndex;
            }
            set
            {
                if (value != _SelectedIndex)
                {
                    _SelectedIndex = value;
                    CallPresetSelect();
                }
            }
        }
        #endregion

        #region ACTION SELECT
        /// <summary>
        /// Undo returns a new action with old and new swapped, so doing it reselects the earlier
        /// preset.
        /// </summary>
        public class ActionPresetSelect : BaseLib.Action
        {
            private Presets _Presets;
            private int _OldPreset;
            private int _NewPreset;

            public ActionPresetSelect(Presets presets, int oldPreset, int newPreset, ActionInfo actionInfo)
            {
                _Presets = presets;
                _OldPreset = oldPreset;
                _NewPreset = newPreset;
                Info = actionInfo;
            }
            public override void Do()
            {
                _Presets.SelectedIndex = _NewPreset;
            }
            public override BaseLib.Action Undo()
            {
                return new ActionPresetSelect(_Presets, _NewPreset, _OldPreset, Info);
            }
        }
        #endregion

        #region ACTION INDEX
        [XmlIgnore]
        public Events.Action<int, int> OnPresetIndex;
        /// <summary>
        /// IndexChange swaps, so the undo action just exchanges the two indices again.
        /// </summary>
        public class ActionPresetIndex : BaseLib.Action
        {
            private Presets _Presets;
            private int _OldIndex;
            private int _NewIndex;

            public ActionPresetIndex(Presets presets, int oldIndex, int newIndex, ActionInfo actionInfo)
            {
                _Presets = presets;
                _OldIndex = oldIndex;
                _NewIndex = newIndex;
                Info = actionInfo;
            }
            public override void Do()
            {
                _Presets.IndexChange(_OldIndex,_NewIndex);
            }
            public override BaseLib.Action Undo()
            {
                return new ActionPresetIndex(_Presets, _NewIndex, _OldIndex, Info);
            }
        }
        #endregion

        #region ACTION RENAME
        [XmlIgnore]
        public Events.Action<int, string> OnPresetRename;
        public class ActionPresetRename : BaseLib.Action
        {
            private Presets _Presets;
            private int _Preset;
            private string _NewName;
            private string _OldName;

            public ActionPresetRename(Presets presets, int preset, string oldName, string newName, ActionInfo actionInfo)
            {
                _Presets = presets;
                _Preset = preset;
                _OldName = oldName;
                _NewName = newName;
                Info = actionInfo;
            }
            public override void Do()
            {
                _Presets.RenamePreset(_Preset, _NewName);
            }
            public override BaseLib.Action Undo()
            {
                return new ActionPresetRename(_Presets, _Preset, _NewName, _OldName, Info);
            }
        }
        #endregion

        [XmlIgnore]
        public Action<int> OnPresetSave;

        /// <summary>
        /// Preset names by slot; a null or empty entry marks an unused slot.
        /// </summary>
        public string[] PresetList;

        public Presets()
        {
        }

        /// <summary>
        /// A new object starts with 128 empty slots. After streaming, a missing or wrongly sized
        /// list is replaced and the selection cleared. A selection outside -1..127 is reset to -1,
        /// which raises OnPresetSelect if a listener is already attached.
        /// </summary>
        public void Create(bool stream)
        {
            if (!stream)
            {
                PresetList = new string[128];
            }
            else
            {
                if (PresetList == null)
                {
                    PresetList = new string[128];
                    SelectedIndex = -1;
                }
                else if (PresetList.Length != 128)
                {
                    PresetList = new string[128];
                    SelectedIndex = -1;
                }
                else if ((SelectedIndex < -1) || (SelectedIndex > 127))
                {
                    SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Swaps two slots and keeps the selection on the same preset. For old 2 and new 5 with
        /// slot 2 selected, the names trade places and the selection moves to 5. If either index is
        /// -1, nothing is swapped and OnPresetIndex is not raised, but the selection may still
        /// move, e.g. from -1 to 3.
        /// </summary>
        public void IndexChange(int oldIndex, int newIndex)
        {
            if (oldIndex != newIndex)
            {
                if ((newIndex != -1) && (oldIndex != -1))
                {
                    string oldValue = PresetList[newIndex];
                    PresetList[newIndex] = PresetList[oldIndex];
                    PresetList[oldIndex] = oldValue;

                    if (OnPresetIndex != null)
                    {
                        OnPresetIndex(oldIndex, newIndex);
                    }
                }
                if (_SelectedIndex == oldIndex)
                {
                    SelectedIndex = newIndex;
                }
                else if (_SelectedIndex == newIndex)
                {
                    SelectedIndex = oldIndex;
                }
            }
        }

        /// <summary>
        /// OnPresetRename receives the old name after the list already holds the new one.
        /// </summary>
        public void RenamePreset(int preset, string newName)
        {
            if (PresetList[preset] != newName)
            {
                string oldName = PresetList[preset];
                PresetList[preset] = newName;
                if (OnPresetRename != null)
                {
                    OnPresetRename(preset, oldName);
                }
            }
        }

        /// <summary>
        /// Only raises OnPresetSave; storing is left to the listener.
        /// </summary>
        public void SavePreset(int preset)
        {
            if (OnPresetSave != null)
            {
                OnPresetSave(preset);
            }
        }

        // Returns whether the preset has been stored before
        public bool ExistPreset(int index)
        {
            // index must be 0..127 or the array access throws.
            return !string.IsNullOrEmpty(PresetList[index]);
        }
    }
}
