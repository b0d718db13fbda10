/*
 * Implements a fader module whose value lives in a ValueMinMaxRange. The value is shown by a text
 * child named Value and changed by dragging an image child named Slider. Create builds those
 * children for a new symbol. For new and loaded symbols alike, it hooks ValueChange to the range's
 * OnChange and MsgSlider to the slider, so each change reaches the sound module and the text. Msg
 * exposes the range through properties, the script class and GET_VALUE. It also keeps per-index
 * presets, which broadcast messages select, save, renumber and prune.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib;
using PropBag;
using VSynth;
using VSynth.Sound;

namespace SymbolLib
{
    public class StructFaderSymbol : StructInOutSymbol
    {
        /// <summary>
        /// Create assigns this only for a new symbol but uses it in both cases, so a loaded symbol
        /// must already have it set before Create(true) runs.
        /// </summary>
        public ValueMinMaxRange ValueMinMaxRange;
        /// <summary>
        /// Range snapshots keyed by preset index. This stays null until the first save and goes
        /// back to null when a merge empties it.
        /// </summary>
        public XmlClasses.XmlDictionary<int, ValueMinMaxRange> Presets;
        /// <summary>Active/Inactive preset selection</summary>
        public bool PresetActive = true;
        #region Value/Slider
        SSymbolText ValueSymbol
        {
            get { return GetNameSymbol("Value") as SSymbolText; }
        }
        SSymbolImage Slider
        {
            get { return GetNameSymbol("Slider") as SSymbolImage; }
        }
        #endregion

        public StructFaderSymbol()
        {
        }

        // Verify [Preset] data is valid
        private void SetValidPresets()
        {
            if (Presets == null)
            {
                Presets = new XmlClasses.XmlDictionary<int, ValueMinMaxRange>();
            }
        }

        /// <summary>
        /// Name of the script variable for the value, taken from the default output. ValueChange
        /// and MODULE_GET_SCRIPTCLASS both use it, so the field that is written and the variable
        /// that is declared match.
        /// </summary>
        public string Script_SoundVariable()
        {
            return DefaultOutput.Script_GetValue();
        }

        #region MsgSlider
        /// <summary>
        /// Holds the cursor Y plus the rounded percent at mouse down. It is static, so every fader
        /// instance shares it.
        /// </summary>
        static int _CursorPos;

        private int MsgSlider(object sender, int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
            case SMsg.MOUSE_DOWN:
                SMsgMouse msgMouseDn = (SMsgMouse)param;
                if (msgMouseDn.Button == MouseButtons.Left)
                {
                    // Adding the current percent lets MOUSE_MOVE set Percent to this sum minus the
                    // new Y. For example, Percent 50 at Y 300 stores 350; moving up to Y 290 gives
                    // 60, one percent per pixel, with upward moves raising the value.
                    _CursorPos = Cursor.Position.Y + (int)Math.Round(ValueMinMaxRange.Percent);
                    _CanMove = true;
                    ValueMinMaxRange.MarkValue();
                    SymbolManager.Selected = false;
                    Selected = true;
                }
                break;

            case SMsg.MOUSE_MOVE:
                SMsgMouse msgMouseMove = (SMsgMouse)param;
                if (_CanMove && msgMouseMove.Button == MouseButtons.Left)
                {
                    ValueMinMaxRange.Percent = _CursorPos - Cursor.Position.Y;
                }
                break;

            case SMsg.MOUSE_UP:
                if (_CanMove)
                {
                    // Only a left-button drag reaches this point. The change is handed to the
                    // action manager once per drag, not once per move.
                    ValueMinMaxRange.AddValueAction(SymbolManager.ActionManager);
                    _CanMove = false;
                }
                break;

            case SMsg.CURSOR:
                SMsgCursor msgCursor = (SMsgCursor)param;
                if (_CanMove)
                {
                    // A different cursor is shown while dragging. CURSOR is always reported as
                    // handled with result 1.
                    msgCursor.Cursor = VSynth.Resources.GCursors.HandExCursor;
                }
                else
                {
                    msgCursor.Cursor = Cursors.Hand;
                }
                result = 1;
                break;
            }
            return result;
        }
        #endregion

        public override void Create(bool stream)
        {
            base.Create(stream);

            // Create new symbol
            if (!stream)
            {
                ValueMinMaxRange = new ValueMinMaxRange();
                Mono = true;
                // Value
                SSymbolText struct1Symbol = new SSymbolText();
                ((SSymbol)AddSymbol(struct1Symbol, "Value")).Create(stream);
                struct1Symbol.ResizeTo(46, 16);
                struct1Symbol.MoveTo(22, 17);
                struct1Symbol.PropTopLeftColor = Color.Gray;
                struct1Symbol.PropBottomRightColor = Color.Gray;
                struct1Symbol.Font.Font = new Font("Arial", 11, GraphicsUnit.Pixel);
                struct1Symbol.TextFormat.LineAlignment = StringAlignment.Center;
                struct1Symbol.TextFormat.Alignment = StringAlignment.Far;
                // Slider, both as UI component and as symbol
                SSymbolImage sliderImage = new SSymbolImage();
                ((SSymbol)AddSymbol(sliderImage, "Slider")).Create(stream);
                sliderImage.Resize(16, 16);
                sliderImage.MoveTo(2, 17);
            }
            // Everything from here on runs for new and loaded symbols alike, and each Create call
            // adds another ValueChange handler.
            ValueMinMaxRange.CheckValidValues = true;
            // Events
            ValueMinMaxRange.OnChange += ValueChange;
            // Slider
            var sliderImage2 = Slider;
            sliderImage2.Image = new XmlClasses.XmlImage(VSynth.Properties.Resources.faderImage);
            // The image is excluded from serialization, which is why it is reassigned on every
            // Create, including loads.
            sliderImage2.Image.Serialize = false;
            sliderImage2.OnMsgCallback += MsgSlider;
        }

        /// <summary>
        /// Runs on every range change, whatever the changeType. It pushes the value to the sound
        /// module, if there is one, and then refreshes the displayed text.
        /// </summary>
        private void ValueChange(ValueMinMaxRange.ChangeTypes changeType)
        {
            // Setting value on sound module.
            SoundModule soundModule = SoundModule;
            if(soundModule != null)
            {
                soundModule.SetField(Script_SoundVariable(), ValueMinMaxRange.Value);
                soundModule.ActionManager.MsgChangeStatus();
            }

            // Changing displayed text.
            SSymbolText textSymbol = ValueSymbol;
            if(textSymbol != null)
            {
                // Values strictly between -0.1 and 0.1 use round-trip formatting, so 0.00001 shows
                // as 1E-05 instead of 0.00. All other values show two decimals, so 440 becomes
                // 440.00.
                if (ValueMinMaxRange.Value < 0.1 && ValueMinMaxRange.Value > -0.1)  // SuperCollider Minimum = 1.17549e-38
                {
                    textSymbol.Text = String.Format("{0:R}", ValueMinMaxRange.Value);
                }
                else
                {
                    textSymbol.Text = String.Format("{0:0.00}", ValueMinMaxRange.Value);
                }
                textSymbol.Invalidate();
            }
        }

        #region OnMsgCallback
		public override int Msg(int msg, object param)
		{
            int result = 0;
            switch (msg)
            {
            case SMsg.DEFAULT_SIZE:
                SMsgSize msgSize = (SMsgSize)param;
                msgSize.Size = Size;
                result = 1; // disable miss minimum check on textbox
                break;

            case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                // The base adds its entries first. Then a double variable named by
                // Script_SoundVariable is added, with the current value as its initial value.
                base.Msg(msg, param);
                VSynth.Script.ClassScript vars = (VSynth.Script.ClassScript)param;
                // Invariant culture keeps '.' as the decimal separator, so 0.5 is never written as
                // 0,5 under a comma locale.
                vars.Vars.Add(new VSynth.Script.Var("double", Script_SoundVariable(), ValueMinMaxRange.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                break;

            case SMsg.GET_PROPERTYBAG:
                base.Msg(msg, param);
                SMsgType<ExpandablePropertyBag> msgPropsAction = (SMsgType<ExpandablePropertyBag>)param;
				ValueMinMaxRange.FillPropertyBag(Resources.Strings.Values, msgPropsAction.Value);
                msgPropsAction.Value.Properties.Add(new PropertySpec(Resources.Strings.Visible, typeof(bool), VSynth.Resources.Strings.Panel, "Set Visible", true));
                msgPropsAction.Value.Properties.Add(new PropertySpec(VSynth.Resources.Strings.PresetActive, typeof(bool), "", "Enable Preset Selection", true));
                break;

            case SMsg.GET_PROPERTY:
                result = base.Msg(msg, param);
                SMsgProperty msgPropGet = (SMsgProperty)param;
                if (msgPropGet.Name == Resources.Strings.Visible)
                {
                    SSymbol struct1Symbol = OtherPanelSymbol;
                    // Visible is read from the panel counterpart when one exists; otherwise it
                    // falls back to this symbol's own flag.
                    msgPropGet.Value = (struct1Symbol != null) ? struct1Symbol.Visible : Visible;
                }
                else if (msgPropGet.Name == VSynth.Resources.Strings.PresetActive)
                {
                    msgPropGet.Value = PresetActive;
                }
                else
                {
                    ValueMinMaxRange.GetProperty(msgPropGet);
                }
                break;

            case SMsg.SET_PROPERTY:
                result = base.Msg(msg, param);
                SMsgProperty msgPropSet = (SMsgProperty)param;
                if (msgPropSet.Name == Resources.Strings.Visible)
                {
                    // Without a panel symbol the Visible setting is dropped, and this symbol's own
                    // visibility does not change.
                    SSymbol structSymbol = OtherPanelSymbol;
                    // The Visible setting goes to the panel symbol, if there is one.
                    if (structSymbol != null)
                    {
                        structSymbol.Visible = (bool)msgPropSet.Value;
                        // A hidden panel symbol is deselected; a visible one follows this symbol.
                        structSymbol.Selected = (structSymbol.Visible) ? Selected : false;
                    }
                }
                else if (msgPropSet.Name == VSynth.Resources.Strings.PresetActive)
                {
                    PresetActive = (bool)msgPropSet.Value;
                }
                else
                {
					ValueMinMaxRange.SetProperty(msgPropSet);
                }
                break;

            case SMsg.GET_VALUE:
                SMsgType<ValueMinMaxRange> msgSound = (SMsgType<ValueMinMaxRange>)param;
                // Returns the fader's own range rather than a snapshot. Result 1 marks the message
                // as handled.
                msgSound.Value = ValueMinMaxRange;
                result = 1;
                break;

			// preset actions
            case SMsg.BROADCAST:
				{
					// Broadcasts never reach the base class, and result stays 0 for all of them.
					SMsgBroadcast msgBroadcast = (SMsgBroadcast)param;
					switch (msgBroadcast.Msg)
					{
					case SMsgVSynth.PRESET_SELECT:
                        // With preset selection disabled the fader keeps its value. An index with
                        // no stored preset is also ignored.
                        if (PresetActive)
                        {
						    int iIndex = (int)msgBroadcast.Value;
						    // Load preset if exist.
                            if (Presets != null && Presets.ContainsKey(iIndex))
						    {
								// The snapshot is copied into the existing range rather than
								// replacing the field, so the OnChange handler stays attached.
								ValueMinMaxRange.CopyFrom(Presets[iIndex]);
						    }
                        }
						break;

					case SMsgVSynth.PRESET_SAVE:
						// Save current preset
                        int iSaveIndex = (int)msgBroadcast.Value;
                        // Creates the dictionary on the first save. Saving to an index that
                        // already exists overwrites that entry.
                        SetValidPresets();
                        // Stores a copy made via XML rather than the live range, so later slider
                        // moves do not alter the saved preset.
                        Presets[iSaveIndex] = Utilities.DeepCopy.CopyAsXml<ValueMinMaxRange>(ValueMinMaxRange);
						break;

					case SMsgVSynth.PRESET_INDEX:
                        SMsgTypeEx<int, int> msgRename = (SMsgTypeEx<int, int>)msgBroadcast.Value;
                        if (Presets != null)
                        {
                            // Passes the old and new index from the message to Presets.Change.
                            // Without presets, nothing happens.
                            Presets.Change(msgRename.Value1, msgRename.Value2);
                        }
						break;

					case SMsgVSynth.PRESET_MERGE:
                        VSynth.Sound.Presets presets = (VSynth.Sound.Presets)msgBroadcast.Value;
                        if (Presets != null)
                        {
                            // Drops every preset whose index the given preset list no longer has.
                            Presets.RemoveAll((n) => !presets.ExistPreset(n));
                            if (Presets.Count == 0)
                            {
                                // Avoid Presets output to file.
                                Presets = null;
                            }
                        }
						break;
					}
				}
                break;

            default:
                result = base.Msg(msg, param);
                break;
            }
			return result;
		}
        #endregion
	}
}
