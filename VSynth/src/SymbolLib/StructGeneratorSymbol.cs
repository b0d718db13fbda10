/*
 * Makes a synth node that outputs a wave shape for the module graph: a sine, rectangle, saw,
 * triangle or random table. It is set up through a property bag and turned into script code.
 * Create builds the frequency pin F, the amplitude pins and the button image. Msg fills and
 * answers the property bag and applies changes. A change may add or remove pins or push the chosen
 * wave buffer into the sound module. On MODULE_GET_SCRIPTCLASS, Msg emits variables, init code and
 * a per-sample work function. That function reads the wave table at a running index, which the
 * frequency input steps forward each sample.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Xml.Serialization;

using BaseLib;
using VSynth;
using VSynth.Script;
using VSynth.Sound;

namespace SymbolLib
{
    /// <summary>
    /// Process Symbol
    /// </summary>
    public class StructGeneratorSymbol : StructInOutSymbol
    {        
        /// <summary>
        /// Besides picking the wave, the enum name builds the button image key in GetImage, and it
        /// picks the generator buffer used in SET_PROPERTY and in the script init.
        /// </summary>
        public enum GeneratorTypes
        {
            Sinus,
            Rect,
            Saw,
            Triangle,
            Random
        }

        /// <summary>
        /// Sets where the running index starts, both at init and on a MIDI note-on: None starts at
        /// 0, Random at a random sample position below SampleRate, and Value at a fixed fraction of
        /// SampleRate taken from _SynchPhase.
        /// </summary>
        public enum SynchTypes
        {
            None,
            Random,
            Value
        }

        private GeneratorTypes _GeneratorType;
        private SynchTypes _SynchType;
        /// <summary>
        /// Phase in degrees, kept in 0..360 by the SynchPhase setter and turned into a sample
        /// offset when the script is built.
        /// </summary>
        private double _SynchPhase;

        private Image GetImage()
        {
            // The key is built from the enum name, so Saw looks up "generatorSawImage";
            // ResourceManager.GetObject returns null when no such resource exists.
            return (Image)VSynth.Properties.Resources.ResourceManager.GetObject("generator" + _GeneratorType.ToString() + "Image");
        }

        public GeneratorTypes GeneratorType
        {
            set
            {
                if (_GeneratorType != value)
                {
                    _GeneratorType = value;
                }
            }
            get { return _GeneratorType; }
        }

        public SynchTypes SynchType
        {
            set
            {
                if (_SynchType != value)
                {
                    _SynchType = value;
                }
            }
            get
            {
                return _SynchType;
            }
        }

        public double SynchPhase
        {
            set
            {
                if (_SynchPhase != value)
                {
                    // Both ends, 0 and 360, are accepted; anything outside throws before the field
                    // changes.
                    if (value < 0 || value > 360)
                    {
                        throw new OverflowException("Value has to be between 0 - 360");
                    }
                    _SynchPhase = value;
                }
            }
            get { return _SynchPhase; }
        }

        protected StructInputAmplitude InputAmplitude
        {
            // Null once the optional amplitude pin "A" has been removed through the "Amplitude
            // Input" property; Create adds it by default.
            get { return Inputs.GetInput("A") as StructInputAmplitude; }
        }

        protected StructInputMidi InputSynch
        {
            // Null unless the "Synch Input" property has added the pin "S".
            get { return Inputs.GetInput("S") as StructInputMidi; }
        }

        public StructGeneratorSymbol()
            : base()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            // The pins and the title are added only when stream is false.
            if (!stream)
            {
                TitleBar.Text = "Generator";                
                AddInput(new StructInputFrequency()).Name = "F";
                AddInput(new StructInputAmplitude()).Name = "A";                
                AddOutput(new StructOutputAmplitude()).Name = "A";
            }
            // Runs in both cases, so the button always shows the image for the current
            // _GeneratorType.
            SetImageButton(GetImage(), false, false);
            Align();
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                // Both are answered 1 here and are not passed to base.
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    ret = 1;
                    break;
                case SMsg.GET_PROPERTYBAG:
                    base.Msg(msg, param);
                    // Base fills the bag first; the Voice entry it added is then looked up by name
                    // and made read-only while a synch pin exists.
                    SMsgType<ExpandablePropertyBag> msgBegin = (SMsgType<ExpandablePropertyBag>)param;

                    PropBag.PropertySpec ps = msgBegin.Value.Properties[msgBegin.Value.Properties.IndexOf(VSynth.Resources.Strings.Voice)];

                    if (InputSynch != null)
                    {
                        ps.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                    }

                    msgBegin.Value.Properties.Add(new PropBag.PropertySpec(VSynth.Resources.Strings.Wave,
                        typeof(GeneratorTypes),
                        "",
                        "Show Wave",
                        GeneratorTypes.Sinus));

                    ps = new PropBag.PropertySpec("Amplitude Input",
                        typeof(bool),
                        "",
                        "Show Volume Input",
                        false);

                    // GetConnections returns null for a pin with no connections, so the toggle is
                    // locked only while the amplitude pin is wired.
                    if ((InputAmplitude != null) && (InputAmplitude.GetConnections() != null))
                    {
                        ps.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                    }
                    msgBegin.Value.Properties.Add(ps);

                    ps = new PropBag.PropertySpec("Synch Input",
                        typeof(bool),
                        "",
                        "Show Synch Input",
                        false);

                    // && binds tighter than ||, so the toggle is locked when the symbol is Mono,
                    // or when the synch pin exists and is wired.
                    if ((Mono) || (InputSynch != null) && (InputSynch.GetConnections() != null))
                    {
                        ps.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                    }
                    msgBegin.Value.Properties.Add(ps);


                    msgBegin.Value.Properties.Add(new PropBag.PropertySpec("Synch Type",
                        typeof(SynchTypes),
                        "",
                        "Show Synch Types",
                        _SynchType));

                    ps = new PropBag.PropertySpec("Synch Value",
                        typeof(double),
                        "",
                        "Show Synch Value from 0 - 360 degree",
                        _SynchPhase);

                    // The phase only matters for SynchTypes.Value, so it can be edited only in
                    // that mode.
                    if (_SynchType != SynchTypes.Value)
                    {
                        ps.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                    }
                    msgBegin.Value.Properties.Add(ps);


                    break;

                case SMsg.GET_PROPERTY:
                    // Base answers first and ret keeps its result; the names handled below
                    // overwrite msg2.Value only for this symbol's own properties.
                    ret = base.Msg(msg, param); SMsgProperty msg2 = (SMsgProperty)param;
                    if (msg2.Name == VSynth.Resources.Strings.Wave)
                    {
                        msg2.Value = _GeneratorType;
                    }
                    else if (msg2.Name == "Amplitude Input")
                    {
                        msg2.Value = (InputAmplitude != null);
                    }
                    else if (msg2.Name == "Synch Input")
                    {
                        msg2.Value = (InputSynch != null);
                    }
                    else if (msg2.Name == "Synch Type")
                    {
                        msg2.Value = _SynchType;
                    }
                    else if (msg2.Name == "Synch Value")
                    {
                        msg2.Value = _SynchPhase;
                    }
                    break;

                case SMsg.SET_PROPERTY:
                    base.Msg(msg, param); SMsgProperty msg3 = (SMsgProperty)param;

                    bool changed = false;
                    if (msg3.Name == VSynth.Resources.Strings.Wave)
                    {
                        // The setter stores the wave; the image and the sound module buffer are
                        // then refreshed to match it.
                        GeneratorType = (GeneratorTypes)msg3.Value;

                        //- Change Image
                        this.ImageButton.Image.Image = GetImage();
                        Invalidate();

                        //- Update Wave
                        SoundModule sm = SoundModule;
                        ISoundGenerator si = sm.SoundGenerator;
                        // The module field named SoundId + "Data" gets the matching buffer, for
                        // example Triangle gives si.TriangleBuffer. With no generator, only the
                        // image changes.
                        if (si != null)
                        {
                            //- Set EventWaveData = Wave
                            object value = null;
                            switch (GeneratorType)
                            {
                                case GeneratorTypes.Sinus:
                                    value = si.SinusBuffer;
                                    break;
                                case GeneratorTypes.Rect:
                                    value = si.RectBuffer;
                                    break;
                                case GeneratorTypes.Saw:
                                    value = si.SawBuffer;
                                    break;
                                case GeneratorTypes.Triangle:
                                    value = si.TriangleBuffer;
                                    break;
                                case GeneratorTypes.Random:
                                    value = si.RandomBuffer;
                                    break;
                            }
                            sm.SetField(SoundId + "Data", value);
                        }

                    }
                    else if (msg3.Name == "Amplitude Input")
                    {
                        if ((bool)msg3.Value)
                        {
                            // The new pin copies the symbol's Mono state, because Mono set on the
                            // group reaches only pins already in the list.
                            StructInputAmplitude input = new StructInputAmplitude();
                            input.Mono = Mono;
                            input.Name = "A";
                            input.Text = "Amplitude";
                            AddInput(input);
                            if (InputSynch != null)
                            {
                                // Reorders the existing synch pin against the amplitude pin just
                                // appended, before Align repositions the pins.
                                Inputs.ChangeIndex(InputSynch, true);
                            }
                        }
                        else
                        {
                            RemoveInput(InputAmplitude);
                        }
                        Align();
                        // Only changes made by the user set changed, so setting properties from
                        // code does not trigger the update action.
                        changed = msg3.User;

                    }
                    else if (msg3.Name == "Synch Input")
                    {
                        if ((bool)msg3.Value)
                        {
                            StructInputMidi input = new StructInputMidi();
                            input.Name = "S";
                            input.Text = "Synch";
                            AddInput(input);
                        }
                        else
                        {
                            RemoveInput(InputSynch);
                        }
                        Align();
                        changed = msg3.User;

                    }
                    else if (msg3.Name == "Synch Type")
                    {
                        // Written to the field directly, with no range check needed for an enum
                        // from the property grid.
                        _SynchType = (SynchTypes)msg3.Value;
                        changed = msg3.User;
                    }
                    else if (msg3.Name == "Synch Value")
                    {
                        // Goes through the setter, so a value outside 0..360 throws before changed
                        // is set.
                        SynchPhase = (double)msg3.Value;
                        changed = msg3.User;
                    }
                    if (changed)
                    {
                        // Hands the sound module's start/stop update action to the action manager
                        // after a user change that alters the generated script.
                        SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
                    }

                    break;

                //- Script, Create Code
                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    base.Msg(msg, param);
                    ClassScript classScript = (ClassScript)param;

                    //- Variables
                    classScript.AddVar("double{V}", "Index");
                    // Names carrying {V} are the ones the non-mono init walks through CreateLoop;
                    // Data holds the wave table shared by them.
                    classScript.AddVar("double[]", "Data");
                    classScript.AddInOutput("double{V}", DefaultOutput.Script_GetValue());                    

                    if (_SynchType == SynchTypes.Value)
                    {
                        classScript.AddVar("double", "Phase");
                    }

                    StructInputMidi sinput = InputSynch;
                    if (sinput != null)
                    {
                        // The flag is raised by the MIDI short-message function below and consumed
                        // by the work function.
                        classScript.AddVar("bool{V}", "MidiNoteOn");

                        classScript.MidiShortFunction = new MidiShortFunction();
                        classScript.MidiShortFunction.Name = sinput.Script_GetValue();
                        // Matches the MIDI note-on status (high nibble 0x90) with a velocity above
                        // 0; a note-on with velocity 0 counts as note-off in MIDI, so it does not
                        // restart the wave.
                        classScript.MidiShortFunction.Code = "if ((status & 0xf0) == 0x90 && data2 > 0) this.MidiNoteOn{V} = true;" + Environment.NewLine;
                        classScript.MidiShortFunction.Code = Script_Parse(classScript.MidiShortFunction.Code);
                    }

                    //- InitFunction                    
                    string fullbuffer = string.Empty;
                    switch (_GeneratorType)
                    {
                        case GeneratorTypes.Sinus:
                            fullbuffer = "SinusBuffer";
                            break;
                        case GeneratorTypes.Rect:
                            fullbuffer = "RectBuffer"; 
                            break;
                        case GeneratorTypes.Saw:
                            fullbuffer = "SawBuffer";
                            break;
                        case GeneratorTypes.Triangle:
                            fullbuffer = "TriangleBuffer";
                            break;
                        case GeneratorTypes.Random:
                            fullbuffer = "RandomBuffer";
                            break;
                    }
                    // Picks the script-side buffer that matches _GeneratorType, for example
                    // "this.Data = SawBuffer;".
                    classScript.InitFunction = "this.Data = " + fullbuffer + ";";

                    string initvalue = "0";
                    if (_SynchType == SynchTypes.Value)
                    {
                        // Degrees become a fraction of SampleRate: 90 gives 0.25, so at 44100 the
                        // phase is 11025. InvariantCulture keeps the decimal point a dot in the
                        // emitted code whatever the locale.
                        classScript.InitFunction += "this.Phase = (double)SampleRate * " + ((double)(_SynchPhase / 360)).ToString(CultureInfo.InvariantCulture) + ";";
                        initvalue = "this.Phase";
                    }
                    else if (_SynchType == SynchTypes.Random)
                    {
                        // Random.Next(SampleRate) gives a start from 0 to SampleRate - 1.
                        initvalue = "Random.Next(SampleRate)";
                    }
                    if (Mono)
                    {
                        // Mono has a single index, so the start value is assigned once rather than
                        // looped over voices.
                        classScript.InitFunction += "this.Index = " + initvalue + ";";                        
                    }
                    else
                    {
                        classScript.InitFunction += classScript.CreateLoop("this.Index{V}", initvalue) + Environment.NewLine;
                    }

                    //- Work function
                    if (sinput != null)
                    {
                        // On note-on the index restarts at the start value and the flag is
                        // cleared. The wrap check below still runs on that sample.
                        classScript.WorkFunction = "if(this.MidiNoteOn{V}) {" + Environment.NewLine;                        
                        classScript.WorkFunction += "  this.Index{V} = " + initvalue + ";" + Environment.NewLine;
                        classScript.WorkFunction += "  this.MidiNoteOn{V} = false;" + Environment.NewLine;
                        classScript.WorkFunction += "}" + Environment.NewLine;
                    }
                    
                    // The index wraps before it is read, with one subtraction of SampleRate. At
                    // 44100 with index 44340, it becomes 240, and Data is then read at 240.
                    classScript.WorkFunction += "if(this.Index{V} > SampleRateLessOne)" + Environment.NewLine;
                    classScript.WorkFunction += " this.Index{V} -= SampleRate;" + Environment.NewLine;
                    if (InputAmplitude != null)
                    {
                        // With the amplitude pin, each table sample is scaled by the amplitude
                        // input.
                        classScript.WorkFunction += "{O:A} = {I:A} * this.Data[(int)this.Index{V}];" + Environment.NewLine;
                    }
                    else
                    {
                        classScript.WorkFunction += "{O:A} = this.Data[(int)this.Index{V}];" + Environment.NewLine;
                    }
                    // Stepping by the frequency input each sample gives F table positions per
                    // sample. The fractional part is dropped only when reading Data.
                    classScript.WorkFunction += "this.Index{V} += {I:F};";                    
                    // Replaces the {O:A}, {I:A} and {I:F} placeholders with the real input and
                    // output expressions.
                    classScript.WorkFunction = Script_ParseInOutput(classScript.WorkFunction);
                    break;

                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
