/*
 * Implements a switch symbol that passes one of its inputs through. Which input is chosen by the
 * index held on the paired PanelSwitchSymbol, where -1 means "None". Script values and active
 * checks come only from that input. Preset broadcasts save and restore the index per preset
 * number, keyed in Presets. The property bag exposes the input collection, the selected input and
 * preset enabling. Editing the input collection is turned into one undoable macro of remove, add,
 * rename, reorder and refresh actions.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using XmlClasses;

using SymbolLib.Actions;
using Attributes;

using VSynth;
using VSynth.Sound;
using VSynth.Resources;

using PropBag;

using BaseLib;

namespace SymbolLib {
    public class StructSwitchSymbol : StructInOutSymbol {

        #region Variables

        /// <summary>
        /// Used as a property name by GET_PROPERTYBAG, GET_PROPERTY and SET_PROPERTY, and by the
        /// internal SetProperty calls.
        /// </summary>
        public const string sSelectedInput = "Selected Input";
        /// <summary>
        /// Maps a preset number to the input index saved for it, which may be -1. It stays null
        /// until a preset is saved, and PRESET_MERGE sets it back to null once it is empty.
        /// </summary>
        public XmlDictionary<int, int> Presets;
        [XmlIgnore]
        public PanelSwitchSymbol PanelSwitchSymbol {
            get {
                return OtherPanelSymbol as PanelSwitchSymbol;
            }
        }
        /// <summary>
        /// When false, PRESET_SELECT is ignored, but PRESET_SAVE still records the selection.
        /// </summary>
        public bool PresetActive = true;

        #endregion

        #region Methods

        void SetValidPresets() {
            if (Presets == null)
                Presets = new XmlDictionary<int, int>();
        }

        /// <summary>
        /// Returns null when there is no panel counterpart or its index is -1; otherwise it indexes
        /// Inputs.List directly with the panel's index.
        /// </summary>
        StructInput GetSelectedInput() {
            PanelSwitchSymbol pss = PanelSwitchSymbol;
            if (pss != null) {
                int index = pss.GetSelectedIndex();
                if (index != -1)
                    return Inputs.List[index] as StructInput;
            }
            return null;
        }

        /// <summary>
        /// With addNone, index 0 is "None", so input i sits at position i + 1.
        /// </summary>
        public string[] GetInputStrings(bool addNone) {
            List<string> list = new List<string>();
            if (addNone)
                list.Add("None");
            StructInputs inputs = Inputs;
            if (inputs != null) {
                foreach (StructInOutput input in inputs.List)
                    list.Add(input.GetLongText());
            }
            return list.ToArray();
        }

        /// <summary>
        /// The bitmap is 9 pixels wide and as tall as the inputs' minimum height, or 8 with no
        /// inputs. It is filled with a lightened client back colour, and the selected input's
        /// relative rectangle is painted dark gray on it.
        /// </summary>
        void CreateSetImageButton(StructInput selectedInput) {
            int height = 8;
            if (Inputs != null)
                height = Inputs.MinimumSize.Height;
            Bitmap image = new Bitmap(9, height);
            using (Graphics g = Graphics.FromImage(image)) {
                Rectangle r = new Rectangle(0, 0, image.Width, image.Height);
                using (SolidBrush brush = new SolidBrush(ControlPaint.Light(Client.PropBackColor)))
                    g.FillRectangle(brush, r);
                if (selectedInput != null) {
                    r = selectedInput.GetRelativeRect();
                    g.FillRectangle(Brushes.DarkGray, selectedInput.GetRelativeRect());
                }
            }
            SetImageButton(image, false, false);
        }

        /// <summary>
        /// A new symbol starts with the title "Switch", two amplitude inputs and one amplitude
        /// output. Align runs for both new and streamed symbols.
        /// </summary>
        public override void Create(bool stream) {
            base.Create(stream);
            if (!stream) {
                TitleBar.Text = "Switch";
                AddInput(new StructInputAmplitude());
                AddInput(new StructInputAmplitude());
                AddOutput(new StructOutputAmplitude());
            }
            Align();
        }

        /// <summary>
        /// The InOutput argument is ignored. The value is the selected input's script value, or an
        /// empty string when nothing is selected.
        /// </summary>
        public override string Script_GetValue(StructInOutput InOutput) {
            StructInput si = GetSelectedInput();
            if (si == null)
                return string.Empty;
            return si.Script_GetValue();
        }

        /// <summary>
        /// Used through ActionMethodInvoker and placed at both ends of the input-editing macro. It
        /// refreshes the panel's list, the image button and the layout around the other steps.
        /// </summary>
        void ActionFuncUpdateLists() {
            PanelSwitchSymbol.UpdateList();
            CreateSetImageButton(GetSelectedInput());
            Align();
        }

        public override int Msg(int msg, object param) {
            int ret = 0;
            switch (msg) {

                // Supplies the panel-side counterpart as a freshly created PanelSwitchSymbol.
                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    SMsgType<SSymbol> mft = param as SMsgType<SSymbol>;
                    mft.Value = new PanelSwitchSymbol();
                    mft.Value.Create(false);
                    ret = 1;
                    break;

                case SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS: {
                        CreateSetImageButton(GetSelectedInput());
                        Align();
                        break;
                    }

                // Only the selected input decides activity; with no selection ret stays 0.
                case SMsgVSynth.MODULE_CHECK_ACTIVE: {
                        StructInput si = GetSelectedInput();
                        if (si == null)
                            break;
                        ret = DefaultCheckActive(si, param as SMsgVSynth.SMsgCheckActive);
                        break;
                    }

                // Both messages are answered with 1 and nothing is added or set.
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    ret = 1;
                    break;

                // These messages are absorbed with ret 0 instead of going to the base.
                case SMsgVSynth.MODULES_GET_ACTIVE_LIST:
                case SMsgVSynth.SOUNDGENERATOR_CREATED:
                    break;

                // The base adds its properties first. The "Selected Input" combo becomes read-only
                // when there are no inputs; otherwise its list is "None" followed by each input's
                // long text, numbered from -1.
                case SMsg.GET_PROPERTYBAG: {
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> mt = param as SMsgType<ExpandablePropertyBag>;
                        mt.Value.Properties.Add(new PropertySpec(
                            sInputs, typeof(PropCollectionHelper<InOutputProperty>), "",
                            "Add/Remove Input(s)", null,
                            typeof(CollectionEditorHelper<InOutputProperty>),
                            string.Empty));
                        PropertySpec ps = new PropertySpec(sSelectedInput,
                            typeof(string), "", "Select Input", null,
                            string.Empty, typeof(ComboBoxStringListConverter));
                        StructInputs inputs = Inputs;
                        if (inputs == null) {
                            ps.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                        } else {
                            ps.Attributes = new Attribute[] { new GenericAttribute(ComboBoxStringListConverter.AddCounter(
                                -1, GetInputStrings(true)))
                            };
                        }
                        mt.Value.Properties.Add(ps);
                        mt.Value.Properties.Add(new PropertySpec(Strings.PresetActive,
                            typeof(bool), "", "Enable Preset Selection", true));
                    }
                    break;

                case SMsg.GET_PROPERTY: {
                        ret = base.Msg(msg, param);
                        SMsgProperty mp = param as SMsgProperty;
                        // Each entry carries the input's Name, which SET_PROPERTY uses to match
                        // edited entries back to existing inputs. An empty Name later marks a new
                        // entry.
                        if (mp.Name == sInputs) {
                            PropCollectionHelper<InOutputProperty> helper =
                                new PropCollectionHelper<InOutputProperty>();
                            StructInputs inputs = Inputs;
                            if (inputs != null) {
                                helper.Name = "(Collection)";
                                foreach (StructInOutput input in inputs.List) {
                                    InOutputProperty io = new InOutputProperty();
                                    io.Name = input.Name;
                                    io.Text = input.Text;
                                    helper.List.Add(io);
                                }
                            }
                            mp.Value = helper;
                        } else if (mp.Name == sSelectedInput) {
                            // The counter matches the list built with AddCounter(-1, ...), where
                            // "None" is -1 and each input carries its own index.
                            int index = PanelSwitchSymbol.GetSelectedIndex();
                            mp.Value = index == -1 ? "None" :
                                ComboBoxStringListConverter.AddCount(
                                index, GetSelectedInput().Text);
                        } else if (mp.Name == Strings.PresetActive) {
                            mp.Value = PresetActive;
                        }
                        break;
                    }

                case SMsg.SET_PROPERTY: {
                        base.Msg(msg, param);
                        SMsgProperty mp = param as SMsgProperty;
                        if (mp.Name == sInputs) {
                            // Only user edits are applied. The selected input's name is
                            // remembered, and the selection is cleared first so that removing
                            // inputs cannot leave a stale index.
                            if (!mp.User)
                                break;
                            StructInput selectedInput = GetSelectedInput();
                            string selectedName = selectedInput == null ? null : selectedInput.Name;
                            List<BaseLib.Action> list = new List<BaseLib.Action>();
                            List<InOutputProperty> siList =
                                (List<InOutputProperty>)mp.Value;
                            SetProperty(sSelectedInput, ComboBoxStringListConverter.AddCount(
                                -1, string.Empty), false);
                            if (Inputs != null) {
                                int n = 0;
                                // n only advances when an input is kept, because a removal shifts
                                // the next input into slot n. Connections are removed before the
                                // input itself. The loop stops if removing the last input leaves
                                // Inputs null.
                                while (n < Inputs.List.Count) {
                                    StructInOutput structInput = Inputs.List[n] as StructInOutput;
                                    InOutputProperty iop = siList.Find(
                                        io => io.Name == structInput.Name);
                                    if (iop == null) {
                                        BaseLib.Action action = structInput.RemoveConnections();
                                        if (action != null) {
                                            action.Do();
                                            list.Add(action);
                                        }
                                        ActionRemoveInOutputSymbol a2 = new
                                            ActionRemoveInOutputSymbol(this, structInput);
                                        a2.Do();
                                        list.Add(a2);
                                        if (Inputs == null)
                                            break;
                                    } else {
                                        ++n;
                                    }
                                }
                            }
                            for (int n = 0; n < siList.Count; ++n) {
                                InOutputProperty iop = siList[n];
                                // An entry without a Name becomes a new amplitude input with the
                                // symbol's Mono setting. Its generated name is written back into
                                // the entry so the reorder pass below can find it.
                                if (string.IsNullOrEmpty(iop.Name)) {
                                    StructInputAmplitude si = new StructInputAmplitude();
                                    si.Text = iop.Text;
                                    si.Mono = Mono;
                                    ActionAddInOutputSymbol a2 = new ActionAddInOutputSymbol(this, si, -1);
                                    a2.Do();
                                    iop.Name = si.Name;
                                    list.Add(a2);
                                } else {
                                    StructInput si = Inputs.GetInput(iop.Name);
                                    if (iop.Text != si.Text) {
                                        ActionChangePropertyFieldSymbol a2 = new ActionChangePropertyFieldSymbol(
                                            si, "Text", si.Text, iop.Text, null);
                                        a2.Do();
                                        list.Add(a2);
                                    }
                                }
                            }
                            // Compares each input's current Index with its position in the edited
                            // list. For example, with inputs A,B and the edited list B,A, both get
                            // an index-change action.
                            List<BaseLib.Action> listIndex = new List<BaseLib.Action>();
                            foreach (InOutputProperty iop in siList) {
                                StructInput si = Inputs.GetInput(iop.Name);
                                int index1 = si.Index;
                                int index2 = siList.IndexOf(iop);
                                if (index1 != index2) {
                                    listIndex.Add(new ActionChangeIndexSymbol(
                                            si, index1, index2, null));
                                }
                            }
                            BaseLib.Action aIndex = MacroAction.CreateAction(listIndex);
                            if (aIndex != null) {
                                // The align invoker sits on both sides of the index macro in the
                                // undo list; here it runs once, after the indexes change.
                                ActionMethodInvoker aAlign = new ActionMethodInvoker(
                                    AlignInOutputs, null);
                                list.Add(aAlign);
                                list.Add(aIndex);
                                aIndex.Do();
                                aAlign.Do();
                                list.Add(aAlign);
                            }
                            // Runs only if something changed. The start/stop update and the list
                            // refresh are run now and recorded, and the refresh appears at both
                            // ends of the list. The whole list is handed to the action manager as
                            // one macro.
                            if (list.Count > 0) {
                                SoundModule sm = SoundModule;
                                BaseLib.Action updateStartStopAction = sm.UpdateStartStopAction();
                                updateStartStopAction.Do();
                                list.Add(updateStartStopAction);
                                updateStartStopAction = new ActionMethodInvoker(
                                    ActionFuncUpdateLists, null);
                                updateStartStopAction.Do();
                                list.Insert(0, updateStartStopAction);
                                list.Add(updateStartStopAction);
                                sm.ActionManager.MsgPropertyChange(MacroAction.CreateAction(list), 0);
                            }
                            // The selection follows the remembered name to its new position. For
                            // example, with A,B,C and B selected, deleting A moves B to 0, so 0 is
                            // selected; if B itself was deleted, -1 is selected.
                            int selectedIndex = selectedName == null ? -1 :
                                siList.FindIndex(io => io.Name == selectedName);
                            PanelSwitchSymbol.SetSelectedIndex(selectedIndex, false);
                        } else if (mp.Name == Strings.PresetActive) {
                            PresetActive = (bool)mp.Value;
                        } else {
                            ret = base.Msg(msg, param);
                            if (mp.Name == sSelectedInput) {
                                // Decodes the combo counter, so "None" gives -1 and input i gives
                                // i. Panel index and image are updated for internal calls too, but
                                // only user changes register and run a start/stop update.
                                int index = ComboBoxStringListConverter.GetCount((string)mp.Value);
                                PanelSwitchSymbol.SetSelectedIndex(index, false);
                                CreateSetImageButton(GetSelectedInput());
                                if (!mp.User)
                                    break;
                                SoundModule sm = SoundModule;
                                sm.ActionManager.MsgPropertyChange(sm.UpdateStartStopAction(), 1).Do();
                            }
                        }
                        break;
                    }

                case SMsg.BROADCAST: {
                        // Broadcasts are not passed to the base.
                        ret = 0;
                        SMsgBroadcast smb = param as SMsgBroadcast;
                        switch (smb.Msg) {

                            // Switches only if the saved index differs from the current one and is
                            // below the input count; a saved -1 selects "None". For example,
                            // Presets {3: 1}, preset 3, current index 0 and two inputs select
                            // input 1. Ret 1 reports that the selection changed.
                            case SMsgVSynth.PRESET_SELECT: {
                                    if (!PresetActive)
                                        break;
                                    int preset = (int)smb.Value;
                                    if (Presets != null && Presets.ContainsKey(preset)) {
                                        int index = Presets[preset];
                                        if (PanelSwitchSymbol.GetSelectedIndex() != index) {
                                            if (index < Inputs.List.Count) {
                                                string input = ComboBoxStringListConverter.AddCount(
                                                    Presets[preset], string.Empty);
                                                SetProperty(sSelectedInput, input, false);
                                                smb.Ret = 1;
                                            }
                                        }
                                    }
                                }
                                break;

                            // Creates Presets on first use and overwrites any earlier entry for
                            // this preset, storing -1 when nothing is selected.
                            case SMsgVSynth.PRESET_SAVE: {
                                    int preset = (int)smb.Value;
                                    SetValidPresets();
                                    Presets[preset] = PanelSwitchSymbol.GetSelectedIndex();
                                }
                                break;

                            case SMsgVSynth.PRESET_INDEX: {
                                    SMsgTypeEx<int, int> a = smb.Value as SMsgTypeEx<int, int>;
                                    if (Presets != null)
                                        Presets.Change(a.Value1, a.Value2);
                                }
                                break;

                            // Drops the entries whose preset no longer exists in the merged
                            // presets, and nulls Presets when none are left.
                            case SMsgVSynth.PRESET_MERGE: {
                                    VSynth.Sound.Presets smsg = smb.Value as VSynth.Sound.Presets;
                                    if (Presets != null) {
                                        Presets.RemoveAll(n => !smsg.ExistPreset(n));
                                        if (Presets.Count == 0)
                                            Presets = null;
                                    }
                                }
                                break;

                        }
                        break;
                    }

                default:
                    ret = base.Msg(msg, param);
                    break;

            }
            return ret;
        }

        #endregion

    }

}
