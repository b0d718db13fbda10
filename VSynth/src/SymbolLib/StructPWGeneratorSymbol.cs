/*
 * Makes a pulse-width generator symbol. On a non-streamed Create it builds its frequency,
 * amplitude and pulse-width inputs and one amplitude output. It then answers the editor's property
 * messages to declare, read and write its range and synch settings, adding or removing the
 * optional amplitude ("A") and synch ("S") inputs on request. On the script-class message it emits
 * script text for a rectangular wave whose duty cycle follows the PW input. The optional inputs
 * are looked up by name on every access, so a null result means the input is absent. The fields
 * read at generation time are baked into the script's init code as literals.
 */
using System;
using System.ComponentModel;
using PropBag;
using VSynth;
using VSynth.Properties;
using VSynth.Resources;

namespace SymbolLib
{
    public class StructPWGeneratorSymbol : StructInOutSymbol
    {
        /// <summary>
        /// The two range fields start at -1..1, and the setters below keep PWMin strictly below
        /// PWMax.
        /// </summary>
        private double _PWMin = -1.0;
        private double _PWMax = 1.0;
        private StructGeneratorSymbol.SynchTypes _SynchType = StructGeneratorSymbol.SynchTypes.None;
        private double _SynchPhase = 0.0;

        /// <summary>
        /// Setting the current value again does nothing. A value at or above PWMax throws
        /// OverflowException and keeps the old minimum. Because each bound is checked against the
        /// other, moving the range from -1..1 to 2..3 needs PWMax set first: setting PWMin to 2
        /// first would throw.
        /// </summary>
        public double PWMin
        {
            get
            {
                return _PWMin;
            }
            set
            {
                if(value != _PWMin)
                {
                    if(value >= PWMax)
                        throw new OverflowException("PW Minimum has to be smaller than PW Maximum");
                    _PWMin = value;
                }
            }
        }
        public double PWMax
        {
            get
            {
                return _PWMax;
            }
            // A value at or below the current minimum throws, e.g. 0.5 is rejected when PWMin is
            // 0.5.
            set
            {
                if(value != _PWMax)
                {
                    if(value <= _PWMin)
                        throw new OverflowException("PW Maximum has to be bigger than PW Minimum");
                    _PWMax = value;
                }
            }
        }
        public StructGeneratorSymbol.SynchTypes SynchType
        {
            get
            {
                return _SynchType;
            }
            // Any enum value is accepted; no range check is made here.
            set
            {
                if(_SynchType != value)
                    _SynchType = value;
            }
        }
        public double SynchPhase
        {
            get
            {
                return _SynchPhase;
            }
            // Degrees, 0 to 360 inclusive; anything outside throws and keeps the old phase.
            set
            {
                if(_SynchPhase != value)
                {
                    if(value < 0.0 || value > 360.0)
                        throw new OverflowException("Value has to be between 0 - 360");
                    _SynchPhase = value;
                }
            }
        }
        /// <summary>
        /// Returns null when no input named "A" exists or it is not a StructInputAmplitude; callers
        /// treat null as "input not present".
        /// </summary>
        StructInputAmplitude InputAmplitude
        {
            get
            {
                return Inputs.GetInput("A") as StructInputAmplitude;
            }
        }
        StructInputMidi InputSynch
        {
            get
            {
                return Inputs.GetInput("S") as StructInputMidi;
            }
        }
        StructInputMidi InputPW
        {
            get
            {
                return Inputs.GetInput("PW") as StructInputMidi;
            }
        }

        public StructPWGeneratorSymbol()
            : base()
        {
        }
        /// <summary>
        /// When stream is false the title, the inputs F, A and PW and the output A are created;
        /// when it is true that block is skipped and only the image and layout below are applied.
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);
            if(!stream)
            {
                TitleBar.Text = "PW Generator";
                AddInput(new StructInputFrequency()).Name = "F";
                AddInput(new StructInputAmplitude()).Name = "A";
                StructInputAmplitude PW = new StructInputAmplitude();
                PW.Text = "Pulse Width[PW]";
                AddInput(PW).Name = "PW";
                AddOutput(new StructOutputAmplitude()).Name = "A";
            }
            SetImageButton(VSynth.Properties.Resources.generatorRectPWImage, false, false);
            // Align runs after inputs or outputs may have been added, so the layout reflects the
            // current set.
            Align();
        }
        /// <summary>
        /// Returns 1 for the two monophony/polyphony messages without calling the base. Other
        /// handled cases return 0 or the base result, and unhandled messages go to the base.
        /// </summary>
        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch(msg)
            {
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    ret = 1;
                    break;
                case SMsg.GET_PROPERTYBAG:
                    {
                        // The base fills the bag first, and the Voice entry is looked up by index
                        // in that list, so it must already have been added by the base. While a
                        // synch input exists, Voice is made read-only.
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> propbagconst = (SMsgType<ExpandablePropertyBag>)param;
                        PropertySpec prop = propbagconst.Value.Properties[propbagconst.Value.Properties.IndexOf(Strings.Voice)];
                        if(InputSynch != null)
                            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                        propbagconst.Value.Properties.Add(new PropertySpec("PW MinRange", typeof(double), "", "Change the PW Minimum Range", PWMin));
                        propbagconst.Value.Properties.Add(new PropertySpec("PW MaxRange", typeof(double), "", "Change the PW Maximum Range", PWMax));
                        // Declared with a default of false; the real value is supplied later
                        // through GET_PROPERTY. The toggle is locked only while the amplitude
                        // input exists and GetConnections returns non-null.
                        prop = new PropertySpec("Amplitude Input", typeof(bool), "", "Show Volume Input", false);
                        if(InputAmplitude != null && InputAmplitude.GetConnections() != null)
                            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                        propbagconst.Value.Properties.Add(prop);
                        prop = new PropertySpec("Synch Input", typeof(bool), "", "Show Synch Input", false);
                        // The synch toggle is locked in mono mode as well as while a synch input
                        // exists with connections.
                        if(Mono || (InputSynch != null && InputSynch.GetConnections() != null))
                            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                        propbagconst.Value.Properties.Add(prop);
                        propbagconst.Value.Properties.Add(new PropertySpec("Synch Type", typeof(StructGeneratorSymbol.SynchTypes), "", "Show Synch Types", _SynchType));
                        prop = new PropertySpec("Synch Value", typeof(double), "", "Show Synch Value from 0 - 360 degree", _SynchPhase);
                        // The phase is editable only for the Value synch type, the only type that
                        // uses it in the generated script.
                        if(_SynchType != StructGeneratorSymbol.SynchTypes.Value)
                            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                        propbagconst.Value.Properties.Add(prop);
                        break;
                    }
                case SMsg.GET_PROPERTY:
                    // The base answers first; the checks below overwrite Value only for this
                    // symbol's own names, so other names keep the base's answer.
                    ret = base.Msg(msg, param);
                    SMsgProperty propret = (SMsgProperty)param;
                    if(propret.Name == "Amplitude Input")
                    {
                        propret.Value = InputAmplitude != null ? true : false;
                        break;
                    }
                    if(propret.Name == "Synch Input")
                    {
                        propret.Value = InputSynch != null ? true : false;
                        break;
                    }
                    if(propret.Name == "PW MinRange")
                    {
                        propret.Value = PWMin;
                        break;
                    }
                    if(propret.Name == "PW MaxRange")
                    {
                        propret.Value = PWMax;
                        break;
                    }
                    if(propret.Name == "Synch Type")
                    {
                        propret.Value = _SynchType;
                        break;
                    }
                    if(propret.Name == "Synch Value")
                    {
                        propret.Value = _SynchPhase;
                        break;
                    }
                    break;
                case SMsg.SET_PROPERTY:
                    {
                        // The base handles the property first. Afterwards `change` records
                        // prop.User, so only user edits are reported to the action manager.
                        base.Msg(msg, param);
                        bool change = false;
                        SMsgProperty prop = (SMsgProperty)param;
                        if(prop.Name == "Amplitude Input")
                        {
                            if((bool)prop.Value)
                            {
                                // The new input takes the symbol's current Mono setting.
                                StructInputAmplitude input = new StructInputAmplitude();
                                input.Mono = Mono;
                                input.Name = "A";
                                input.Text = "Amplitude";
                                AddInput(input);
                                // Once the amplitude input has been appended, ChangeIndex is
                                // applied to an existing synch input, so the input order is
                                // adjusted whenever both are present.
                                if(InputSynch != null)
                                    Inputs.ChangeIndex(InputSynch, true);
                            }
                            else
                                RemoveInput(InputAmplitude);
                            // Re-layout after the input list changed, in both the add and remove
                            // branches.
                            Align();
                            change = prop.User;
                        }
                        else
                            if(prop.Name == "Synch Input")
                            {
                                if((bool)prop.Value)
                                {
                                    StructInputMidi input = new StructInputMidi();
                                    input.Name = "S";
                                    input.Text = "Synch";
                                    AddInput(input);
                                }
                                else
                                    RemoveInput(InputSynch);
                                Align();
                                change = prop.User;
                            }
                            else
                                if(prop.Name == "PW MinRange")
                                {
                                    // The setter can throw on an invalid range; the exception
                                    // leaves Msg before any change is reported.
                                    PWMin = (double)prop.Value;
                                    change = prop.User;
                                }
                                else
                                    if(prop.Name == "PW MaxRange")
                                    {
                                        PWMax = (double)prop.Value;
                                        change = prop.User;
                                    }
                                    else
                                        if(prop.Name == "Synch Type")
                                        {
                                            // Written to the field directly, without going through
                                            // the SynchType property.
                                            _SynchType = (StructGeneratorSymbol.SynchTypes)prop.Value;
                                            change = prop.User;
                                        }
                                        else
                                            if(prop.Name == "Synch Value")
                                            {
                                                SynchPhase = (double)prop.Value;
                                                change = prop.User;
                                            }
                        if(change)
                            SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
                        break;
                    }
                default:
                    // Adds this generator's per-voice state and emits its init and work code into
                    // the script class.
                    if(msg == SMsgVSynth.MODULE_GET_SCRIPTCLASS)
                    {
                        base.Msg(msg, param);
                        VSynth.Script.ClassScript script = (VSynth.Script.ClassScript)param;
                        // Names ending in {V} are declared per voice. PWMin, PWMax and Phase are
                        // single shared values.
                        script.AddVar("double{V}", "Index");
                        script.AddVar("double{V}", "PulseWidth");
                        script.AddVar("double{V}", "SamplesChange");
                        script.AddVar("double{V}", "VolLeft");
                        script.AddVar("double{V}", "VolRight");
                        script.AddVar("double", "PWMin");
                        script.AddVar("double", "PWMax");
                        script.AddInOutput("double{V}", DefaultOutput.Script_GetValue());
                        if(_SynchType == StructGeneratorSymbol.SynchTypes.Value)
                            script.AddVar("double", "Phase");
                        StructInputMidi synch = InputSynch;
                        if(synch != null)
                        {
                            // The MIDI handler sets MidiNoteOn only for a note-on status (0x90 in
                            // the high nibble) with velocity data2 above zero. A note-on with zero
                            // velocity is treated as note-off by MIDI convention.
                            script.AddVar("bool{V}", "MidiNoteOn");
                            script.MidiShortFunction = new VSynth.Script.MidiShortFunction();
                            script.MidiShortFunction.Name = synch.Script_GetValue();
                            script.MidiShortFunction.Code = "if ((status & 0xf0) == 0x90 && data2 > 0) this.MidiNoteOn{V} = true;" + Environment.NewLine;
                            script.MidiShortFunction.Code = Script_Parse(script.MidiShortFunction.Code);
                        }
                        // InvariantCulture keeps a '.' decimal separator in the emitted code
                        // whatever the machine's locale, e.g. "0.5" rather than "0,5".
                        script.InitFunction += "this.PWMin = " + PWMin.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                        script.InitFunction += "this.PWMax = " + PWMax.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                        // synchdef is the expression the index starts or restarts from: "0" for
                        // None and any other type, the precomputed phase for Value, and a random
                        // sample offset below SampleRate for Random.
                        string synchdef = "0";
                        if(_SynchType == StructGeneratorSymbol.SynchTypes.Value)
                        {
                            // The phase in degrees becomes a fraction of one period in samples.
                            // For example, 90 degrees gives 0.25, so at 44100 Hz Phase = 11025.
                            script.InitFunction += "this.Phase = (double)SampleRate * " + ((double)(_SynchPhase / 360.0)).ToString(System.Globalization.CultureInfo.InvariantCulture) + ";";
                            synchdef = "this.Phase";
                        }
                        else
                            if(_SynchType == StructGeneratorSymbol.SynchTypes.Random)
                                synchdef = "Random.Next(SampleRate)";
                        // Both branches start every voice at a 50% duty cycle (+0.5/-0.5,
                        // switching at half the period) until the first PW value is processed.
                        if(Mono)
                        {
                            script.InitFunction += "this.Index = " + synchdef + ";";
                            script.InitFunction += "this.VolLeft = 0.5;" + Environment.NewLine;
                            script.InitFunction += "this.VolRight = -0.5;" + Environment.NewLine;
                            script.InitFunction += "this.SamplesChange = SampleRate / 2;" + Environment.NewLine;
                        }
                        else
                        {
                            script.InitFunction += script.CreateLoop("this.Index{V}", synchdef) + Environment.NewLine;
                            script.InitFunction += script.CreateLoop("this.VolLeft{V}", "0.5") + Environment.NewLine;
                            script.InitFunction += script.CreateLoop("this.VolRight{V}", "-0.5") + Environment.NewLine;
                            script.InitFunction += script.CreateLoop("this.SamplesChange{V}", "SampleRate / 2") + Environment.NewLine;
                        }
                        if(synch != null)
                        {
                            // On each note-on the voice's index jumps back to synchdef and the
                            // flag is cleared, restarting the waveform phase.
                            script.WorkFunction = "if(this.MidiNoteOn{V}) {" + Environment.NewLine;
                            script.WorkFunction += "  this.Index{V} = " + synchdef + ";" + Environment.NewLine;
                            script.WorkFunction += "  this.MidiNoteOn{V} = false;" + Environment.NewLine;
                            script.WorkFunction += "}" + Environment.NewLine;
                        }
                        // Recomputed only when the PW input differs from the stored value. PW at
                        // or beyond a bound is pulled inside by diff/200; with the range -1..1
                        // that is 0.01. PW exactly at PWMin would otherwise make the later
                        // denominator zero.
                        script.WorkFunction += "if(this.PulseWidth{V} != {I:PW}) {" + Environment.NewLine;
                        script.WorkFunction += "  double diff = this.PWMax - this.PWMin;" + Environment.NewLine;
                        script.WorkFunction += "  if({I:PW} <= this.PWMin) this.PulseWidth{V} = this.PWMin + (diff / 200);" + Environment.NewLine;
                        script.WorkFunction += "  else if({I:PW} >= this.PWMax) this.PulseWidth{V} = this.PWMax - (diff / 200);" + Environment.NewLine;
                        script.WorkFunction += "  else this.PulseWidth{V} = {I:PW};" + Environment.NewLine;
                        // Trace with range -1..1. PW 0 gives divide 2, switch at SR/2, levels
                        // 0.5/-0.5 and factor 2, so the output is +1/-1. PW 0.5 gives divide 1.333
                        // and a switch at 0.75·SR; levels 0.25/-0.75 times factor 2.667 give about
                        // 0.667 and -2.0.
                        script.WorkFunction += "  double divide = diff / (this.PulseWidth{V} - this.PWMin);" + Environment.NewLine;
                        script.WorkFunction += "  this.SamplesChange{V} = (double)SampleRate / divide;" + Environment.NewLine;
                        script.WorkFunction += "  this.VolLeft{V} = (SampleRate - this.SamplesChange{V}) / SampleRate;" + Environment.NewLine;
                        script.WorkFunction += "  this.VolRight{V} = -1 + this.VolLeft{V};" + Environment.NewLine;
                        // The raw input is stored rather than the clamped value, so the comparison
                        // above sees no change until the input itself moves.
                        script.WorkFunction += "  this.PulseWidth{V} = {I:PW};" + Environment.NewLine;
                        script.WorkFunction += "  double factor = ((1 / this.VolLeft{V}) - (1 / this.VolRight{V})) / 2;" + Environment.NewLine;
                        script.WorkFunction += "  this.VolLeft{V} *= factor;" + Environment.NewLine;
                        script.WorkFunction += "  this.VolRight{V} *= factor;" + Environment.NewLine;
                        script.WorkFunction += "}" + Environment.NewLine;
                        // One period spans SampleRate index units. The wrap subtracts a whole
                        // period, keeping any fractional overshoot.
                        script.WorkFunction += "if(this.Index{V} > SampleRateLessOne)" + Environment.NewLine;
                        script.WorkFunction += " this.Index{V} -= SampleRate;" + Environment.NewLine;
                        // The first part of the period, up to SamplesChange, outputs the positive
                        // level VolLeft; the rest outputs VolRight.
                        script.WorkFunction += "if(this.Index{V} > this.SamplesChange{V})" + Environment.NewLine;
                        script.WorkFunction += "  {O:A} = this.VolRight{V};" + Environment.NewLine;
                        script.WorkFunction += " else {O:A} = this.VolLeft{V};" + Environment.NewLine;
                        // Amplitude scaling is emitted only when the optional amplitude input
                        // exists.
                        if(InputAmplitude != null)
                            script.WorkFunction += "{O:A} *= {I:A};" + Environment.NewLine;
                        // The index advances by the frequency input after the output is set, so F
                        // units per sample give F periods per second. The {I:…} and {O:…}
                        // placeholders are then resolved by Script_ParseInOutput.
                        script.WorkFunction = script.WorkFunction + "this.Index{V} += {I:F};";
                        script.WorkFunction = Script_ParseInOutput(script.WorkFunction);
                    }
                    else
                        ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
