/*
 * Provides a MIDI controller module that turns control-change messages for one selected controller
 * number into an output value scaled between a minimum and a maximum. That value lives both in the
 * generated script and in ValueMinMaxRange. The property bag messages edit the selected event,
 * start value and range, and the script embeds them as constants. The script calls back through a
 * handler field named from SoundId, which SetCallbackFunction registers when the sound generator
 * is created and clears on close. Callbacks are queued onto the sound module to update
 * ValueMinMaxRange, and ValueChange writes value edits back into the module's field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using VSynth.Script;
using System.Globalization;
namespace SymbolLib
{
    public class StructMIDIControllerSymbol : StructInOutSymbol
    {
        /// <summary>
        /// Highest controller number offered, 0x77 = 119; SelectedEvent and GetControl both reject
        /// anything above it.
        /// </summary>
        private const int ControlChangeSize = 0x77;
        private const int MsgGetProperty = 257;
        private const int MsgSetProperty = 258;
        private const int MsgCreatePanelSymbol = 1074;

        /// <summary>
        /// Pairs a controller number with its label; ToString returns the label so a list of these
        /// shows as text.
        /// </summary>
        public class EventInfo
        {
            public string Description;
            public int ModeMessage;

            public override string ToString()
            {
                return Description;
            }
        }

        public ValueMinMaxRange ValueMinMaxRange;

        /// <summary>
        /// Controller number whose messages drive the output; defaults to 1.
        /// </summary>
        private int _SelectedEvent = 1;
        public int SelectedEvent
        {
            get
            {
                return _SelectedEvent;
            }
            set
            {
                // Setting the same value is a no-op and skips the range check; any other value
                // outside 0..119 throws OverflowException.
                if (value != _SelectedEvent)
                {
                    if ((value < 0) || (value > ControlChangeSize))
                        throw new OverflowException("Selected Event has to be between 0 -> 0x77");
                    _SelectedEvent = value;
                }
            }
        }

        /// <summary>
        /// When true, USER_OPEN resets the value to StartValue.
        /// </summary>
        public bool UseStartValue = true;
        public double StartValue = 0;

        /// <summary>
        /// With showException true, an out-of-range value throws and leaves StartValue unchanged,
        /// and an equal value skips the check. With false the value is clamped, so with range 0..1
        /// a value of 1.5 becomes 1 and -2 becomes 0.
        /// </summary>
        private void SetStartValue(double val, bool showException)
        {
            if (showException)
            {
                if (val != StartValue)
                {
                    if ((val < this.ValueMinMaxRange.Minimum) || (val > this.ValueMinMaxRange.Maximum))
                        throw new OverflowException("Start Value out of Range");
                    StartValue = val;
                }
            }
            else
            {
                if (val < this.ValueMinMaxRange.Minimum)
                    val = this.ValueMinMaxRange.Minimum;
                else if (val > this.ValueMinMaxRange.Maximum)
                    val = this.ValueMinMaxRange.Maximum;
                StartValue = val;
            }
        }

        /// <summary>
        /// Returns null for -1 and for any index above 119. Otherwise it returns an EventInfo
        /// labelled from the MIDI control-change numbering and prefixed with the number in two hex
        /// digits, such as "[07] Channel Volume"; numbers without a name get "Undefined".
        /// </summary>
        public static EventInfo GetControl(int index)
        {
            if (index == -1 || index > ControlChangeSize)
                return null;
            EventInfo ret = new EventInfo();
            ret.ModeMessage = index;
            if (index == 0) ret.Description = "Bank Select";
            else if (index == 1) ret.Description = "Modulation Wheel";
            else if (index == 2) ret.Description = "Breath Controller";
            else if (index == 4) ret.Description = "Foot Controller";
            else if (index == 5) ret.Description = "Portamento Time";
            else if (index == 7) ret.Description = "Channel Volume";
            else if (index == 8) ret.Description = "Balance";
            else if (index == 10) ret.Description = "Pan";
            else if (index == 11) ret.Description = "Expression Controller";
            else if (index == 12 || index == 13) ret.Description = "Effect Control " + (index - 11);
            else if (index >= 16 && index <= 19) ret.Description = "General Purpose Controller " + (index - 15);
            else if (index >= 32 && index <= 63) ret.Description = "LSB for Control " + (index - 32);
            else if (index == 64) ret.Description = "Damper Pedal on/off (Sustain)";
            else if (index == 65) ret.Description = "Portamento On/Off";
            else if (index == 66) ret.Description = "Sostenuto On/Off";
            else if (index == 67) ret.Description = "Soft Pedal On/Off";
            else if (index == 68) ret.Description = "Legato Footswitch";
            else if (index == 69) ret.Description = "Hold 2";
            else if (index >= 70 && index <= 79) ret.Description = "Sound Controller " + (index - 69);
            else if (index >= 80 && index <= 83) ret.Description = "General Purpose Controller " + (index - 80 + 5);
            else if (index == 84) ret.Description = "Portamento Control";
            else if (index == 88) ret.Description = "High Resolution Velocity Prefix";
            else if (index >= 91 && index <= 95) ret.Description = "Effects " + (index - 91 + 1) + "  Depth";
            else if (index == 120) ret.Description = "All Sound Off";
            else if (index == 121) ret.Description = "Reset All Controllers";
            else if (index == 122) ret.Description = "Local Control On/Off";
            else if (index == 123) ret.Description = "All Notes Off";
            else if (index == 124) ret.Description = "Omni Mode Off";
            else if (index == 125) ret.Description = "Omni Mode On";
            else if (index == 126) ret.Description = "Mono Mode On";
            else if (index == 127) ret.Description = "Poly Mode On";
            else ret.Description = "Undefined";
            if(ret != null)
                ret.Description = "[" + index.ToString("X2") + "] " + ret.Description;
            return ret;
        }
        /// <summary>
        /// Every index from 0 to 119 yields an entry, so a list position equals its controller
        /// number; MsgGetProperty and MsgSetProperty rely on that to map between _SelectedEvent and
        /// the description.
        /// </summary>
        private List<EventInfo> GetControls()
        {
            List<EventInfo> ret = new List<EventInfo>();
            for (int i = 0; i <= ControlChangeSize; i++)
            {
                EventInfo eventInfo = GetControl(i);
                if (eventInfo != null)
                    ret.Add(eventInfo);
            }
            return ret;
        }

        /// <summary>
        /// Runs on each ValueMinMaxRange change. StartValue is clamped again so a changed range
        /// still contains it. Only a VALUE change is written, when a module exists, to the sound
        /// module field named after the default output.
        /// </summary>
        private void ValueChange(ValueMinMaxRange.ChangeTypes changeType)
        {
            SetStartValue(this.StartValue, false);
            if (changeType == ValueMinMaxRange.ChangeTypes.VALUE)
            {
                VSynth.Sound.SoundModule sm = this.SoundModule;
                if (sm != null)
                    sm.SetField(this.DefaultOutput.Script_GetValue(), this.ValueMinMaxRange.Value);
            }
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            // ValueMinMaxRange is built only when stream is false, so on the other path it must
            // already be set, since the lines after this block use it.
            if (!stream)
            {
                // default values
                TitleBar.Text = "Controller";
                AddInput(new StructInputMidi());
                AddOutput(new StructOutputAmplitude()).Mono = true;

                this.ValueMinMaxRange = new ValueMinMaxRange();
                this.ValueMinMaxRange.VisibleShow = true;
                this.ValueMinMaxRange.Value = 0;
                this.ValueMinMaxRange.Maximum = 1;
                this.ValueMinMaxRange.VisibleMaximum = 127;
                this.ValueMinMaxRange.StringFormat = "{0:0}";
            }
            this.ValueMinMaxRange.MinRange = -100000;
            this.ValueMinMaxRange.MaxRange = 100000;
            this.ValueMinMaxRange.CheckValidValues = true;
            // Each call to Create adds another subscription to OnChange.
            this.ValueMinMaxRange.OnChange += new Action<ValueMinMaxRange.ChangeTypes>(ValueChange);
            SetImageButton(VSynth.Properties.Resources.controllerImage, false, false);
            this.Align();
        }

        /// <summary>
        /// Handler for the script's callback; it forwards the message through
        /// SoundModule.BeginInvoke instead of setting the value on the calling thread.
        /// </summary>
        private void CallbackMIDIMessage(int status, byte data1, byte data2, int voice)
        {
            this.SoundModule.BeginInvoke(new VSynth.ISoundGenerator.MidiShortMessageHandler(this.CallbackInvokeMIDIMessage), status, data1, data2, voice);
        }

        private void CallbackInvokeMIDIMessage(int status, byte data1, byte data2, int voice)
        {
            // data2 / 1.27 turns the 0..127 controller value into 0..100, which PercentToValue
            // maps into the range; 127 gives 100 and 64 gives about 50.4.
            this.ValueMinMaxRange.Value = this.ValueMinMaxRange.PercentToValue(((double)data2) / 1.27);
        }

        /// <summary>
        /// The field name comes from SoundId, the same name the generated MIDI function checks
        /// before calling. Adding stores the handler there, and removing sets the field to null;
        /// nothing happens without a sound module.
        /// </summary>
        private void SetCallbackFunction(bool add)
        {
            VSynth.Sound.SoundModule sm = this.SoundModule;
            if (sm != null)
            {
                string name = VSynth.Script.ClassScript.CreateMIDICallbackFunction(this.SoundId);
                if (add)
                    sm.SetFieldMidiShortMessage(name, new VSynth.ISoundGenerator.MidiShortMessageHandler(CallbackMIDIMessage));
                else
                    sm.SetField(name, null);
            }
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.GET_PROPERTYBAG:
                    {
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> infoProperty = (SMsgType<ExpandablePropertyBag>)param;
                        infoProperty.Value.Properties.Add(new PropBag.PropertySpec(SymbolLib.Resources.Strings.Visible, typeof(bool), VSynth.Resources.Strings.Panel, "Set Visible", true));
                        // The Event property is a combo box whose items are the EventInfo list
                        // from GetControls.
                        PropBag.PropertySpec prop = new PropBag.PropertySpec("Event", typeof(string), "", "Select Event", null, string.Empty, typeof(VSynth.ComboBoxStringListConverter));
                        prop.Attributes = new Attribute[] { new Attributes.GenericAttribute(this.GetControls().ToArray()) };
                        infoProperty.Value.Properties.Add(prop);
                        this.ValueMinMaxRange.FillPropertyBag(SymbolLib.Resources.Strings.Values, infoProperty.Value);
                        infoProperty.Value.Properties.Add(new PropBag.PropertySpec("Start Val Enable", typeof(bool), SymbolLib.Resources.Strings.Values, "Enable Start Value", true));
                        // Start Val shows the current StartValue as its default.
                        prop = new PropBag.PropertySpec("Start Val", typeof(double), SymbolLib.Resources.Strings.Values, "Set Start Value after Sound load", this.StartValue);
                        infoProperty.Value.Properties.Add(prop);
                    }
                    break;
                case MsgGetProperty:
                    {
                        ret = base.Msg(msg, param);
                        SMsgProperty msgProperty = (SMsgProperty)param;
                        if (msgProperty.Name == SymbolLib.Resources.Strings.Visible)
                        {
                            msgProperty.Value = OtherPanelSymbol.Visible;
                        }
                        else if (msgProperty.Name == "Event")
                        {
                            // Indexing by _SelectedEvent works because list position equals
                            // controller number.
                            msgProperty.Value = this.GetControls()[this._SelectedEvent].Description;
                        }
                        else if (msgProperty.Name == "Start Val Enable")
                        {
                            msgProperty.Value = UseStartValue;
                        }
                        else if (msgProperty.Name == "Start Val")
                        {
                            msgProperty.Value = this.StartValue;
                        }
                        else
                            this.ValueMinMaxRange.GetProperty(msgProperty);
                    }
                    break;
                case MsgSetProperty:
                    {
                        base.Msg(msg, param);
                        SMsgProperty msgProperty = (SMsgProperty)param;
                        bool update = false;
                        if (msgProperty.Name == SymbolLib.Resources.Strings.Visible)
                        {
                            OtherPanelSymbol.Visible = (bool)msgProperty.Value;
                            // The panel copy stays selected only while it is visible and this
                            // symbol is selected.
                            OtherPanelSymbol.Selected = OtherPanelSymbol.Visible ? this.Selected : false;
                        }
                        else if (msgProperty.Name == "Event")
                        {
                            // FindIndex gives -1 when no description matches; the result is stored
                            // directly, without the SelectedEvent range check.
                            this._SelectedEvent = this.GetControls().FindIndex(delegate(EventInfo c) { return c.Description == (string)msgProperty.Value; });
                            // update is set only for user edits of the event and for range
                            // properties whose SetProperty returns true.
                            update = msgProperty.User;
                        }
                        else if (msgProperty.Name == "Start Val Enable")
                        {
                            UseStartValue = (bool)msgProperty.Value;
                        }
                        else if (msgProperty.Name == "Start Val")
                        {
                            SetStartValue((double)msgProperty.Value, true);
                        }
                        else
                            update = this.ValueMinMaxRange.SetProperty(msgProperty);
                        // Only user-made changes that report update reach the action manager.
                        if (update && msgProperty.User)
                        {
                            VSynth.Sound.SoundModule sm = this.SoundModule;
                            sm.ActionManager.MsgPropertyChange(sm.UpdateStartStopAction(), 1);
                        }
                    }
                    break;
                case MsgCreatePanelSymbol:
                    {
                        SMsgType<SSymbol> panelMsg = (SMsgType<SSymbol>)param;
                        // The panel counterpart is created hidden; returning 1 reports that one
                        // was supplied.
                        panelMsg.Value = new PanelFaderMIDIControllerSymbol();
                        panelMsg.Value.Create(false);
                        panelMsg.Value.Visible = false;
                        ret = 1;
                    }
                    break;
                case SMsg.USER_OPEN:
                    // When the sound view opens, the output jumps to the start value only when that
                    // option is on; the value is otherwise kept as it was.
                    if (UseStartValue)
                        this.ValueMinMaxRange.Value = this.StartValue;
                    break;
                case SMsgVSynth.SOUNDGENERATOR_CREATED:
                    {
                        // Registers the callback once the generator exists, so the script's MIDI
                        // function can reach this symbol.
                        SetCallbackFunction(true);
                    }
                    break;
                case SMsg.USER_CLOSE:
                    {
                        // The callback field is cleared before the base close handling runs.
                        SetCallbackFunction(false);
                        ret = base.Msg(msg, param);
                    }
                    break;
                case SMsg.GET_VALUE:
                    {
                        SMsgType<ValueMinMaxRange> smsg = (SMsgType<ValueMinMaxRange>)param;
                        smsg.Value = this.ValueMinMaxRange;
                        ret = 1;
                    }
                    break;
                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    {
                        base.Msg(msg, param);
                        VSynth.Script.ClassScript obj = (VSynth.Script.ClassScript)param;
                        string output_id = this.DefaultOutput.Script_GetValue();
                        // global var for midi function
                        obj.AddVar("int", "ModeMessage =" + this._SelectedEvent.ToString());
                        obj.AddVar("double", "Minimum =" + this.ValueMinMaxRange.Minimum.ToString(CultureInfo.InvariantCulture));
                        obj.AddVar("double", "Maximum =" + this.ValueMinMaxRange.Maximum.ToString(CultureInfo.InvariantCulture));
                        // set the out variable to the current value
                        obj.AddInOutput("double", output_id + "=" + this.ValueMinMaxRange.Value.ToString(CultureInfo.InvariantCulture));
                        obj.AddVar("MidiShortMessageHandler", "MidiDataCallback");
                        obj.MidiShortFunction = new VSynth.Script.MidiShortFunction();
                        obj.MidiShortFunction.Name = this.DefaultInput.Script_GetValue();
                        // The generated code reacts only to control-change status bytes (upper
                        // nibble 0xB0, any channel) whose controller number equals ModeMessage. It
                        // scales data2 linearly: with Minimum 0, Maximum 1 and data2 64 the output
                        // is 64 / 127, about 0.504.
                        obj.MidiShortFunction.Code = "if ((status & 0xf0) == 0xB0 && (data1 == this.ModeMessage)) {" + Environment.NewLine;
                        obj.MidiShortFunction.Code += "  " + output_id + " = this.Minimum + (((double)data2 * (this.Maximum - this.Minimum)) / 127.0);" + Environment.NewLine;
                        string callback_name = VSynth.Script.ClassScript.CreateMIDICallbackFunction(this.SoundId);
                        // After setting the output, the code calls the registered callback if
                        // there is one, so ValueMinMaxRange follows the MIDI input.
                        obj.MidiShortFunction.Code += "  if(" + callback_name + " != null) " + callback_name + "(status, data1, data2, voice);" + Environment.NewLine;
                        obj.MidiShortFunction.Code += "}";
                        obj.MidiShortFunction.Code = Script_Parse(obj.MidiShortFunction.Code);
                    }
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
