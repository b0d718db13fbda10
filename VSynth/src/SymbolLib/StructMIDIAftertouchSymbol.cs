/*
 * Builds a MIDI aftertouch module that turns aftertouch messages into a value scaled between
 * Minimum and Maximum, in a mono or a per-voice mode. Create sets up one MIDI input and one
 * amplitude output. Msg emits the module's script source, lists the editable properties, and reads
 * or writes them. The mode chosen through the Type property sets whether the output is mono and
 * which script is emitted, so a property change alters the next script generation.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Globalization;
using PropBag;
using SymbolLib.Resources;
using VSynth;
using VSynth.Properties;
using VSynth.Script;

namespace SymbolLib
{
    public class StructMIDIAftertouchSymbol : StructInOutSymbol
    {
        public enum AftertouchTypes { MonoAftertouch, PolyAftertouch }

        /// <summary>
        /// Mono reads channel pressure into one value; Poly reads key pressure into one value per
        /// voice. SET_PROPERTY keeps the output's Mono flag in step with it.
        /// </summary>
        public AftertouchTypes AftertouchType = AftertouchTypes.MonoAftertouch;

        static string StringMonoAftertouch = "Mono Aftertouch";
        static string StringPolyAftertouch = "Poly Aftertouch";

        public StructMIDIAftertouchSymbol()
        {
        }

        private double _Minimum;
        /// <summary>
        /// Lower end of the output range, 0 by default. A value above Maximum throws
        /// OverflowException and the old value stays; a value equal to Maximum is accepted. To move
        /// 0..1 to 5..10, Maximum must be raised first.
        /// </summary>
        public double Minimum
        {
            get { return _Minimum; }
            set
            {
                if (value != _Minimum)
                {
                    if (value > _Maximum) throw new OverflowException("Minimum >= Maximum");
                    _Minimum = value;
                }
            }
        }

        private double _Maximum = 1;
        /// <summary>
        /// Upper end of the range, 1 by default; any value not strictly above Minimum throws
        /// OverflowException and the old value is kept.
        /// </summary>
        public double Maximum
        {
            get { return _Maximum; }
            set
            {
                if (value != _Maximum)
                {
                    if (value <= _Minimum) throw new OverflowException("Maximum <= Minimum");
                    _Maximum = value;
                }
            }
        }

        /// <summary>
        /// Title and ports are added only when stream is false; the image and alignment are applied
        /// in both cases.
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                TitleBar.Text = "Aftertouch";
                AddInput(new StructInputMidi());
                AddOutput(new StructOutputAmplitude()).Mono = true;
            }
            SetImageButton(VSynth.Properties.Resources.aftertouchImage, false, false);
            Align();
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                // Minimum and Maximum become script fields written with the invariant culture, so
                // 0.5 is never written as "0,5"; dt is the script name of the output.
                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    base.Msg(msg, param);
                    ClassScript classScript = (ClassScript)param;
                    classScript.AddVar("double", "Minimum =" + this.Minimum.ToString(CultureInfo.InvariantCulture));
                    classScript.AddVar("double", "Maximum =" + this.Maximum.ToString(CultureInfo.InvariantCulture));
                    string dt = DefaultOutput.Script_GetValue();

                    // Mono case: one double starting at Minimum, set from data1 on channel
                    // pressure (status high nibble 0xD0). With Minimum 0, Maximum 1 and data1 64,
                    // the output is 64/127, about 0.504; data1 127 gives exactly Maximum.
                    if(AftertouchType == AftertouchTypes.MonoAftertouch)
                    {
                        classScript.AddInOutput("double", dt + "=" + this.Minimum.ToString(CultureInfo.InvariantCulture));
                        classScript.MidiShortFunction = new MidiShortFunction();
                        classScript.MidiShortFunction.Name = DefaultInput.Script_GetValue();
                        classScript.MidiShortFunction.Code = "if ((status & 0xf0) == 0xD0) {" + Environment.NewLine;
                        classScript.MidiShortFunction.Code += "  " + dt + " = ";
                        classScript.MidiShortFunction.Code += "this.Minimum + (((double)data1 * (this.Maximum - this.Minimum)) / 127.0);" + Environment.NewLine;
                        classScript.MidiShortFunction.Code += "}";
                        classScript.MidiShortFunction.Code = Script_Parse(classScript.MidiShortFunction.Code);
                    }
                    else
                    {
                        // Poly case: a per-voice output marked by {V} in its type, set from data2
                        // on polyphonic key pressure (0xA0). In the assignment, {V} becomes the
                        // voice index.
                        classScript.AddInOutput("double{V}", dt);
                        classScript.MidiShortFunction = new MidiShortFunction();
                        classScript.MidiShortFunction.Name = DefaultInput.Script_GetValue();
                        classScript.MidiShortFunction.Code = "if ((status & 0xf0) == 0xA0) {" + Environment.NewLine;
                        classScript.MidiShortFunction.Code += "  " + dt.Replace("{V}","[voice]") + " = ";
                        classScript.MidiShortFunction.Code += "this.Minimum + (((double)data2 * (this.Maximum - this.Minimum)) / 127.0);" + Environment.NewLine;
                        classScript.MidiShortFunction.Code += "}";
                        classScript.MidiShortFunction.Code = Script_Parse(classScript.MidiShortFunction.Code);

                        // The per-voice output has no initializer in its declaration, so a loop
                        // added to the init function starts every voice at Minimum.
                        List<Var> list = new List<Var>();
                        list.Add(new Var(dt, this.Minimum.ToString(CultureInfo.InvariantCulture)));
                        classScript.InitFunction += classScript.CreateLoop(list);
                    }
                    break;
                case SMsg.GET_PROPERTYBAG:
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> msgProperties = (SMsgType<ExpandablePropertyBag>)param;
                    string[] items = new string[] { StringMonoAftertouch, StringPolyAftertouch };
                    var propertySpec1 = new PropBag.PropertySpec("Type", typeof(string), "", "Select Mono/Poly Aftertouch", StringMonoAftertouch, string.Empty, typeof(ComboBoxStringListConverter));
                    propertySpec1.Attributes = new System.Attribute[] { new Attributes.GenericAttribute(items) };
                    msgProperties.Value.Properties.Add(propertySpec1);

                    msgProperties.Value.Properties.Add(new PropBag.PropertySpec(Strings.Minimum, typeof(double), Strings.Values, "Change Minimum", 0));
                    msgProperties.Value.Properties.Add(new PropBag.PropertySpec(Strings.Maximum, typeof(double), Strings.Values, "Change Maximum", 1));
                    break;
                // The base result is kept, then the value is overwritten for the three names this
                // class owns.
                case SMsg.GET_PROPERTY:
                    result = base.Msg(msg, param);
                    SMsgProperty propertyRead = (SMsgProperty)param;
                    if (propertyRead.Name == "Type")
                    {
                        propertyRead.Value = (AftertouchType == AftertouchTypes.MonoAftertouch ? StringMonoAftertouch : StringPolyAftertouch);
                    }
                    else if (propertyRead.Name == Strings.Minimum)
                    {
                        propertyRead.Value = Minimum;
                    }
                    else if (propertyRead.Name == Strings.Maximum)
                    {
                        propertyRead.Value = Maximum;
                    }
                    break;
                // action is true only for user changes, so other changes update the field without
                // notifying the action manager. An OverflowException from Minimum or Maximum
                // leaves the field as it was and skips that notification.
                case SMsg.SET_PROPERTY:
                    base.Msg(msg, param);
                    SMsgProperty propertyChange = (SMsgProperty)param;
                    bool action = false;

                    if (propertyChange.Name == "Type")
                    {
                        // Any string other than the mono string selects Poly.
                        AftertouchType = ((string)propertyChange.Value == StringMonoAftertouch ? AftertouchTypes.MonoAftertouch : AftertouchTypes.PolyAftertouch);
                        DefaultOutput.Mono = AftertouchType == AftertouchTypes.MonoAftertouch;
                        action = propertyChange.User;
                    }
                    else if (propertyChange.Name == Strings.Minimum)
                    {
                        Minimum = (double)propertyChange.Value;
                        action = propertyChange.User;
                    }
                    else if (propertyChange.Name == Strings.Maximum)
                    {
                        Maximum = (double)propertyChange.Value;
                        action = propertyChange.User;
                    }

                    if (action)
                    {
                        SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
                    }
                    break;
                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }

    }
}
