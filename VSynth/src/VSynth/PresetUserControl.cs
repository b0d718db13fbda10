using System;
using System.Windows.Forms;
using BaseLib;
using VSynth.Sound;

namespace VSynth
{
    /// <summary>
    /// The preset panel of a document: the 128 preset slots of its Presets, one per MIDI program.
    /// Selecting, renaming and moving a preset go through the Presets actions and the document's
    /// ActionManager, so they can be undone; Save asks the modules to store their values in the
    /// selected preset.
    /// </summary>
    public partial class PresetUserControl : UserControl
    {
        private ActionManager _ActionManager;
        private Presets _Presets;
        /// <summary>
        /// True while the list follows the presets, so that its selection changes record no action.
        /// </summary>
        private bool _Updating;

        public PresetUserControl()
        {
            InitializeComponent();
            UpdateButtons();
        }

        public ActionManager ActionManager
        {
            set { _ActionManager = value; }
        }

        /// <summary>
        /// Fills the list and follows the selection, order and names of the presets from then on.
        /// </summary>
        public Presets Presets
        {
            set
            {
                if (_Presets != null)
                {
                    _Presets.OnPresetSelect -= PresetSelect;
                    _Presets.OnPresetIndex -= PresetIndex;
                    _Presets.OnPresetRename -= PresetRename;
                }
                _Presets = value;
                if (_Presets != null)
                {
                    _Presets.OnPresetSelect += PresetSelect;
                    _Presets.OnPresetIndex += PresetIndex;
                    _Presets.OnPresetRename += PresetRename;
                }
                FillList();
            }
        }

        /// <summary>
        /// Scrolls the selected preset into view; posted by the owner once the panel is shown.
        /// </summary>
        public void ScrollToSelectedIndex_Invoke()
        {
            if (listView.SelectedIndices.Count > 0)
            {
                listView.EnsureVisible(listView.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// -1 when no preset is selected.
        /// </summary>
        private int SelectedIndex
        {
            get { return listView.SelectedIndices.Count > 0 ? listView.SelectedIndices[0] : -1; }
        }

        private void FillList()
        {
            _Updating = true;
            listView.BeginUpdate();
            try
            {
                listView.Items.Clear();
                if (_Presets != null && _Presets.PresetList != null)
                {
                    for (int i = 0; i < _Presets.PresetList.Length; i++)
                    {
                        // Shown one-based, like the MIDI channels: slot 0 is program 1.
                        ListViewItem item = new ListViewItem(_Presets.PresetList[i] ?? "");
                        item.SubItems.Add((i + 1).ToString());
                        listView.Items.Add(item);
                    }
                    SelectItem(_Presets.SelectedIndex);
                }
            }
            finally
            {
                listView.EndUpdate();
                _Updating = false;
            }
            UpdateButtons();
        }

        private void SelectItem(int index)
        {
            if (index >= 0 && index < listView.Items.Count)
            {
                listView.Items[index].Selected = true;
                listView.Items[index].Focused = true;
            }
            else if (listView.SelectedItems.Count > 0)
            {
                listView.SelectedItems[0].Selected = false;
            }
        }

        private void UpdateButtons()
        {
            int index = SelectedIndex;
            saveToolStripButton.Enabled = index != -1;
            renameToolStripButton.Enabled = index != -1;
            upToolStripButton.Enabled = index > 0;
            downToolStripButton.Enabled = index != -1 && index < listView.Items.Count - 1;
        }

        private void DoAction(BaseLib.Action action)
        {
            _ActionManager.Add(action).Do();
        }

        #region Presets events
        private void PresetSelect(int preset)
        {
            _Updating = true;
            try
            {
                SelectItem(preset);
            }
            finally
            {
                _Updating = false;
            }
            UpdateButtons();
        }

        private void PresetIndex(int oldIndex, int newIndex)
        {
            listView.Items[oldIndex].Text = _Presets.PresetList[oldIndex] ?? "";
            listView.Items[newIndex].Text = _Presets.PresetList[newIndex] ?? "";
        }

        private void PresetRename(int preset, string oldName)
        {
            listView.Items[preset].Text = _Presets.PresetList[preset] ?? "";
        }
        #endregion

        #region User
        private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (!_Updating && e.IsSelected && _Presets != null && e.ItemIndex != _Presets.SelectedIndex)
            {
                DoAction(new Sound.Presets.ActionPresetSelect(_Presets, _Presets.SelectedIndex, e.ItemIndex, null));
            }
            UpdateButtons();
        }

        private void listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Label is null when the edit was cancelled. The item text is set by PresetRename, also
            // on undo, so the list view does not set it itself.
            e.CancelEdit = true;
            if (e.Label != null && e.Label != (_Presets.PresetList[e.Item] ?? ""))
            {
                DoAction(new Sound.Presets.ActionPresetRename(_Presets, e.Item, _Presets.PresetList[e.Item], e.Label, null));
            }
        }

        private void renameToolStripButton_Click(object sender, EventArgs e)
        {
            if (SelectedIndex != -1)
            {
                listView.Items[SelectedIndex].BeginEdit();
            }
        }

        /// <summary>
        /// A preset exists only once it has a name, so an unnamed slot gets a name first.
        /// </summary>
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            int index = SelectedIndex;
            if (index != -1)
            {
                if (!_Presets.ExistPreset(index))
                {
                    DoAction(new Sound.Presets.ActionPresetRename(_Presets, index, _Presets.PresetList[index], "Preset " + (index + 1), null));
                }
                _Presets.SavePreset(index);
            }
        }

        private void MoveSelected(int offset)
        {
            int index = SelectedIndex;
            int newIndex = index + offset;
            if (index != -1 && newIndex >= 0 && newIndex < listView.Items.Count)
            {
                DoAction(new Sound.Presets.ActionPresetIndex(_Presets, index, newIndex, null));
            }
        }

        private void upToolStripButton_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        private void downToolStripButton_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }
        #endregion
    }
}
