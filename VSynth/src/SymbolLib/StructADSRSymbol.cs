/*
 * Describes an ADSR envelope module with a MIDI input "M", an amplitude output "A", and optional
 * attack, decay, sustain, release and rate scaling inputs that are switched on and off through
 * boolean properties. Adding an input keeps the optional ones in a fixed order. When the module is
 * compiled, MODULE_GET_SCRIPTCLASS generates script text: an init part that creates a SoundADSR, a
 * per-sample work function and a MIDI handler. In the generated code, note-on sets State 1, the
 * next work call computes attack, decay and sustain steps and moves to State 2. Note-off sets
 * State 5, the next work call computes the release step and moves to State 6, and Calculate
 * updates the output sample in the work function's outer else branch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using VSynth.Script;

namespace SymbolLib
{
    public class StructADSRSymbol : StructInOutSymbol
    {
        /// <summary>
        /// Index into Note.MidiNotes from which rate scaling is measured; it is written into the
        /// generated init code and shown as a note name in the property grid.
        /// </summary>
        public int RateScalingNote = 48;

        public StructADSRSymbol()
        {
        }

        /// <summary>
        /// Canonical order of the optional inputs; AddRemoveInput uses it to insert a new input at
        /// its proper position.
        /// </summary>
        private static readonly String[] OrderInputs = { _sAttack, _sDecay, _sSustain, _sRelease, _sRateScaling };

        /// <summary>
        /// Rank of an optional input in OrderInputs, or -1 for any other name such as "M".
        /// </summary>
        private static int GetOrderInputIndex(String name)
        {
            for (int i = 0; i < OrderInputs.Length; i++)
            {
                if (OrderInputs[i] == name)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Null when the Attack input has not been added. Input presence is what the boolean
        /// properties report, and it decides whether the script reads the input or a constant.
        /// </summary>
        private StructInputAmplitude InputAttack
        {
            get { return Inputs.GetInput(_sAttack) as StructInputAmplitude; }
        }

        private StructInputAmplitude InputDecay
        {
            get { return Inputs.GetInput(_sDecay) as StructInputAmplitude; }
        }

        private StructInputAmplitude InputSustain
        {
            get { return Inputs.GetInput(_sSustain) as StructInputAmplitude; }
        }

        private StructInputAmplitude InputRelease
        {
            get { return Inputs.GetInput(_sRelease) as StructInputAmplitude; }
        }

        private StructInputAmplitude InputRateScaling
        {
            get { return Inputs.GetInput(_sRateScaling) as StructInputAmplitude; }
        }

        /// <summary>
        /// Adding creates a mono amplitude input with the given label and name. With align set, the
        /// list is scanned from index 1 for the first input ranked later than the new one, and the
        /// new input is moved to that index. Example: with M, Attack, Release present, adding Decay
        /// (rank 1) skips Attack (rank 0), stops at Release (rank 3) at index 2, and gives M,
        /// Attack, Decay, Release. If nothing ranks later, the input stays where AddInput placed
        /// it. Removing looks the input up by name.
        /// </summary>
        public void AddRemoveInput(bool add, string name, string text, bool align)
        {
            if (add)
            {
                StructInputAmplitude sia = new StructInputAmplitude();
                sia.Mono = true;
                sia.Text = text;
                AddInput(sia).Name = name;
                if (align)
                {
                    int orderIndex = GetOrderInputIndex(name);
                    for (int i = 1; i < Inputs.List.Count; i++)
                    {
                        if (GetOrderInputIndex(Inputs.List[i].Name) > orderIndex)
                        {
                            Inputs.ChangeIndex(sia, i);
                            break;
                        }
                    }
                }
            }
            else
            {
                RemoveInput(Inputs.GetInput(name));
            }

            if (align) Align();
        }

        /// <summary>
        /// A fresh symbol gets its title, the MIDI input "M" and the amplitude output "A". The
        /// image and layout are applied to streamed symbols as well.
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);

            if (!stream)
            {
                TitleBar.Text = "ADSR";
                AddInput(new StructInputMidi()).Name = "M";
                AddOutput(new StructOutputAmplitude()).Name = "A";
            }

            SetImageButton(VSynth.Properties.Resources.adsrImage, false, false);
            Align();
        }

        /// <summary>
        /// Internal input names. The rate scaling property is labelled "Rate Scaling" but maps to
        /// the input named "RateScaling".
        /// </summary>
        private const string _sAttack = "Attack";
        private const string _sDecay = "Decay";
        private const string _sSustain = "Sustain";
        private const string _sRelease = "Release";
        private const string _sRateScaling = "RateScaling";

        public override int Msg(int msg, object param)
        {
            int retValue = 0;

            switch (msg)
            {
                // Each toggle is marked read-only when its input exists and is connected, so a
                // connected input cannot be removed from the property grid. The rate scaling note
                // is a combo box of note names. It is editable only while the rate scaling input
                // exists.
                case SMsg.GET_PROPERTYBAG: {
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> getPropertyBag = (SMsgType<ExpandablePropertyBag>)param;

                        Attribute[] propIAR = new Attribute[] { System.ComponentModel.ReadOnlyAttribute.Yes };
                        PropBag.PropertySpec ps;

                        ps = new PropBag.PropertySpec(_sAttack, typeof(bool), sInputs, "Show Input  Time: 0 msec.", true);
                        if ((InputAttack != null) && (InputAttack.GetConnection() != null))
                            ps.Attributes = propIAR;
                        getPropertyBag.Value.Properties.Add(ps);
                        ps = new PropBag.PropertySpec(_sDecay, typeof(bool), sInputs, "Show Input  Time: 0 msec.", true);
                        if ((InputDecay != null) && (InputDecay.GetConnection() != null))
                            ps.Attributes = propIAR;
                        getPropertyBag.Value.Properties.Add(ps);
                        ps = new PropBag.PropertySpec(_sSustain, typeof(bool), sInputs, "Show Input  Level: 1", true);
                        if ((InputSustain != null) && (InputSustain.GetConnection() != null))
                            ps.Attributes = propIAR;
                        getPropertyBag.Value.Properties.Add(ps);
                        ps = new PropBag.PropertySpec(_sRelease, typeof(bool), sInputs, "Show Input  Time: 0 msec.", true);
                        if ((InputRelease != null) && (InputRelease.GetConnection() != null))
                            ps.Attributes = propIAR;
                        getPropertyBag.Value.Properties.Add(ps);
                        ps = new PropBag.PropertySpec("Rate Scaling", typeof(bool), sInputs, "Show Input  Level: 0", true);
                        if (InputRateScaling != null && InputRateScaling.GetConnection() != null)
                            ps.Attributes = propIAR;
                        getPropertyBag.Value.Properties.Add(ps);
                        string[] midiNotes = MIDI.Note.MidiNotes;
                        ps = new PropBag.PropertySpec("Rate Scaling Note", typeof(string), sInputs, "Rate Scaling start noteh", midiNotes[RateScalingNote], string.Empty, typeof(VSynth.ComboBoxStringListConverter));
                        Attribute attr = new Attributes.GenericAttribute(midiNotes);
                        if (InputRateScaling != null)
                        {
                            ps.Attributes = new Attribute[] { attr };
                        }
                        else
                        {
                            ps.Attributes = new Attribute[] { attr, System.ComponentModel.ReadOnlyAttribute.Yes };
                        }
                        getPropertyBag.Value.Properties.Add(ps);
                        break;
                    }
                // Each toggle reports whether its input currently exists; the rate scaling note is
                // returned as its name.
                case SMsg.GET_PROPERTY: {
                        base.Msg(msg, param);

                        SMsgProperty msgProperty = (SMsgProperty)param;
                        if (msgProperty.Name == _sAttack)
                        {
                            msgProperty.Value = (InputAttack != null);
                        }
                        else if (msgProperty.Name == _sDecay)
                        {
                            msgProperty.Value = (InputDecay != null);
                        }
                        else if (msgProperty.Name == _sSustain)
                        {
                            msgProperty.Value = (InputSustain != null);
                        }
                        else if (msgProperty.Name == _sRelease)
                        {
                            msgProperty.Value = (InputRelease != null);
                        }
                        else if (msgProperty.Name == "Rate Scaling")
                        {
                            msgProperty.Value = (InputRateScaling != null);
                        }
                        else if (msgProperty.Name == "Rate Scaling Note")
                        {
                            msgProperty.Value = MIDI.Note.MidiNotes[RateScalingNote];
                        }
                        break;
                    }
                // Each toggle adds or removes its input in canonical order. Only changes marked
                // User pass SoundModule.UpdateStartStopAction() to the ActionManager; programmatic
                // changes skip it.
                case SMsg.SET_PROPERTY: {
                        base.Msg(msg, param);
                        SMsgProperty msgProperty = (SMsgProperty)param;
                        bool updateAction = false;

                        if (msgProperty.Name == _sAttack)
                        {
                            AddRemoveInput((bool)msgProperty.Value, _sAttack, "Attack[A]", true);
                            updateAction = msgProperty.User;
                        }
                        else if (msgProperty.Name == _sDecay)
                        {
                            AddRemoveInput((bool)msgProperty.Value, _sDecay, "Decay[D]", true);
                            updateAction = msgProperty.User;
                        }
                        else if (msgProperty.Name == _sSustain)
                        {
                            AddRemoveInput((bool)msgProperty.Value, _sSustain, "Sustain[S]", true);
                            updateAction = msgProperty.User;
                        }
                        else if (msgProperty.Name == _sRelease)
                        {
                            AddRemoveInput((bool)msgProperty.Value, _sRelease, "Release[R]", true);
                            updateAction = msgProperty.User;
                        }
                        else if (msgProperty.Name == "Rate Scaling")
                        {
                            AddRemoveInput((bool)msgProperty.Value, _sRateScaling, "RateScaling[RS]", true);
                            updateAction = msgProperty.User;
                        }
                        else if (msgProperty.Name == "Rate Scaling Note")
                        {
                            // Converts the chosen note name back into its index in Note.MidiNotes.
                            RateScalingNote = Array.FindIndex(MIDI.Note.MidiNotes, s => s == (string)msgProperty.Value);
                            updateAction = msgProperty.User;
                        }
                        if (updateAction)
                            SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
                        break;
                    }
                case SMsgVSynth.MODULE_GET_SCRIPTCLASS: {
                        base.Msg(msg, param);
                        ClassScript c = (ClassScript)param;

                        // Script expression for output "A"; the envelope writes its current level
                        // there.
                        string outputAmp = Script_Output("A");

                        c.AddInOutput("double{V}", outputAmp);
                        c.AddVar("SoundADSR{V}", "ADSR");

                        bool useInputAttack = InputAttack != null;
                        bool useInputDecay = InputDecay != null;
                        bool useInputSustain = InputSustain != null;
                        bool useInputRelease = InputRelease != null;

                        // Fallback constants for inputs that are absent: 1 for attack, decay,
                        // sustain and rate scaling, 0 for release.
                        string inputAttack = useInputAttack ? InputAttack.Script_GetValue() : "1";
                        string inputDecay = useInputDecay ? InputDecay.Script_GetValue() : "1";
                        string inputSustain = useInputSustain ? InputSustain.Script_GetValue() : "1";
                        string inputRelease = useInputRelease ? InputRelease.Script_GetValue() : "0";
                        string inputRateScaling = InputRateScaling != null ? InputRateScaling.Script_GetValue() : "1";

                        var listVars = new List<Var>();
                        // The init part creates this voice's SoundADSR and copies RateScalingNote
                        // into it.
                        listVars.Add(new Var("this.ADSR{V}", "new SoundADSR()"));
                        listVars.Add(new Var("this.ADSR{V}.RateScalingNote", RateScalingNote.ToString()));
                        c.InitFunction += c.CreateLoop(listVars);
                        c.InitFunction += Environment.NewLine;

                        c.MidiShortFunction = new MidiShortFunction();
                        // The generated MIDI handler is named after the script identifier of input
                        // "M", so messages routed to that input reach it.
                        c.MidiShortFunction.Name = Script_Input("M");

                        // State 1 means a note-on was just received. This branch computes the
                        // per-sample steps once, resets the output and moves to State 2.
                        c.WorkFunction  = "if(this.ADSR{V}.State == 1) {" + Environment.NewLine;
                        // Without a rate scaling input none of the scaling lines are generated.
                        if (InputRateScaling != null)
                        {
                            // rateScaleVal = 2 ^ ((MIDINote - RateScalingNote) / 12 * scaling).
                            // Example: note 60, RateScalingNote 48 and scaling 1 give 2 ^ 1 = 2,
                            // so each step doubles and each phase takes half as long; notes below
                            // the reference get smaller steps.
                            c.WorkFunction += "  double rateScaleVal = Math.Pow(2, ((this.ADSR{V}.MIDINote - this.ADSR{V}.RateScalingNote) / 12) * " + inputRateScaling + ");" + Environment.NewLine;
                        }

                        // Attack step = Velocity / (SampleRate * |attack|). Example: Velocity 1,
                        // SampleRate 44100 and attack 0.5 give 1/22050, so the peak is reached
                        // after 22050 samples. A zero attack, or no attack input, uses 1.1, which
                        // exceeds the largest velocity (127/127 = 1.0) and so reaches the peak in
                        // one step.
                        if (useInputAttack)
                        {
                            c.WorkFunction += "  if(" + inputAttack + " == 0)" + Environment.NewLine;
                            c.WorkFunction += "    this.ADSR{V}.CalcAttackStep = 1.1;" + Environment.NewLine;
                            c.WorkFunction += "  else" + Environment.NewLine;
                            c.WorkFunction += "    this.ADSR{V}.CalcAttackStep = this.ADSR{V}.Velocity / (SampleRate * Math.Abs(" + InputAttack.Script_GetValue() + "));" + Environment.NewLine;
                            if (InputRateScaling != null)
                            {
                                c.WorkFunction += "    this.ADSR{V}.CalcAttackStep *= rateScaleVal;" + Environment.NewLine;
                            }
                        }
                        else
                        {
                            c.WorkFunction += "  this.ADSR{V}.CalcAttackStep = 1.1;" + Environment.NewLine;
                        }

                        // Without a sustain input the level is 1; a connected value is clamped to
                        // 0..1 before it is used.
                        c.WorkFunction += "  double sustain = " + (useInputSustain ? inputSustain : "1") + ";" + Environment.NewLine;
                        if (useInputSustain)
                        {
                            c.WorkFunction += "  if(sustain < 0) sustain = 0;" + Environment.NewLine;
                            c.WorkFunction += "  else if(sustain > 1) sustain = 1;" + Environment.NewLine;
                        }

                        // Decay step is negative and covers the drop from Velocity to Velocity *
                        // sustain over the decay time. Example: Velocity 1, sustain 0.5, decay
                        // 0.25 and SampleRate 44100 give -0.5/11025 per sample. A zero or absent
                        // decay uses -1.1, which drops in a single step.
                        if (useInputDecay)
                        {
                            c.WorkFunction += "  if(" + inputDecay + " == 0)" + Environment.NewLine;
                            c.WorkFunction += "    this.ADSR{V}.CalcDecayStep = -1.1;" + Environment.NewLine;
                            c.WorkFunction += "  else" + Environment.NewLine;
                            c.WorkFunction += "    this.ADSR{V}.CalcDecayStep = -(this.ADSR{V}.Velocity - (this.ADSR{V}.Velocity * sustain)) / (SampleRate * Math.Abs(" + inputDecay + "));" + Environment.NewLine;
                            if (InputRateScaling != null)
                            {
                                c.WorkFunction += "    this.ADSR{V}.CalcDecayStep *= rateScaleVal;" + Environment.NewLine;
                            }
                        }
                        else
                        {
                            c.WorkFunction += "  this.ADSR{V}.CalcDecayStep = -1.1;" + Environment.NewLine;
                        }
                        // CalcSustain is the level held after decay, scaled by the note's
                        // velocity; the output restarts from 0 so every attack begins from
                        // silence.
                        c.WorkFunction += "  this.ADSR{V}.CalcSustain = this.ADSR{V}.Velocity * sustain;" + Environment.NewLine;
                        c.WorkFunction += "  " + outputAmp + " = 0;" + Environment.NewLine;
                        c.WorkFunction += "  this.ADSR{V}.State = 2;" + Environment.NewLine;

                        c.WorkFunction += "} else  {" + Environment.NewLine;
                        // State 5 means a note-off arrived. The release step takes the current
                        // output level to 0 over the release time; for example, level 0.5 with
                        // release 1 at 44100 gives -0.5/44100. A zero or absent release uses -1.1.
                        c.WorkFunction += "  if(this.ADSR{V}.State == 5) {" + Environment.NewLine;
                        if (useInputRelease)
                        {
                            c.WorkFunction += "  if(" + inputRelease + " == 0)" + Environment.NewLine;
                            c.WorkFunction += "    this.ADSR{V}.CalcReleaseStep = -1.1;" + Environment.NewLine;
                            c.WorkFunction += "  else" + Environment.NewLine;
                            c.WorkFunction += "    this.ADSR{V}.CalcReleaseStep = -" + outputAmp + " / (SampleRate * Math.Abs(" + inputRelease + "));" + Environment.NewLine;
                            if (InputRateScaling != null)
                            {
                                c.WorkFunction += "    this.ADSR{V}.CalcReleaseStep *= Math.Pow(2, ((this.ADSR{V}.MIDINote - this.ADSR{V}.RateScalingNote) / 12) * " + inputRateScaling + ");" + Environment.NewLine;
                            }
                        }
                        else
                        {
                            c.WorkFunction += "    this.ADSR{V}.CalcReleaseStep = -1.1;" + Environment.NewLine;
                        }

                        c.WorkFunction += "    this.ADSR{V}.State = 6;" + Environment.NewLine;
                        c.WorkFunction += "  }" + Environment.NewLine;
                        // Calculate runs on every work call except the one that handles State 1,
                        // and advances the envelope level written to the output.
                        c.WorkFunction += "  this.ADSR{V}.Calculate(ref " + outputAmp + ");" + Environment.NewLine;
                        c.WorkFunction += "}";
                        // Resolves the in/out references in the generated text before it is handed
                        // to the script class.
                        c.WorkFunction = Script_ParseInOutput(c.WorkFunction);

                        // Decodes the message type from the high nibble of the status byte.
                        c.MidiShortFunction.Code = "int msg = status & 0xf0;" + Environment.NewLine;

                        // A note-on with nonzero velocity stores the note and a velocity scaled to
                        // 0..1 (127 gives 1.0, 64 gives about 0.504) and restarts the envelope at
                        // State 1.
                        c.MidiShortFunction.Code += "if (msg == 0x90 && data2 > 0) {" + Environment.NewLine;
                        c.MidiShortFunction.Code += "  this.ADSR{V}.MIDINote = data1;" + Environment.NewLine;
                        c.MidiShortFunction.Code += "  this.ADSR{V}.Velocity = (double)data2 / 127.0;" + Environment.NewLine;
                        c.MidiShortFunction.Code += "  this.ADSR{V}.State = 1;" + Environment.NewLine;
                        // A note-off, or a note-on with velocity 0, starts the release at State 5
                        // unless the envelope is idle at State 0.
                        c.MidiShortFunction.Code += "} else if(msg == 0x80 || msg == 0x90) {" + Environment.NewLine;
                        c.MidiShortFunction.Code += "  if(this.ADSR{V}.State != 0) {" + Environment.NewLine;
                        c.MidiShortFunction.Code += "    this.ADSR{V}.State = 5;" + Environment.NewLine;
                        c.MidiShortFunction.Code += "  }" + Environment.NewLine;

                        c.MidiShortFunction.Code += "} else if(msg == 0xB0 && data1 == 0x7B) {" + Environment.NewLine;
                        c.MidiShortFunction.Code += "}";

                        // Resolves the script references in the generated MIDI handler text.
                        c.MidiShortFunction.Code = Script_Parse( c.MidiShortFunction.Code);
                        break;
                    }
                default:
                    retValue = base.Msg(msg, param);
                    break;
            }
            return retValue;
        }

    }

}
