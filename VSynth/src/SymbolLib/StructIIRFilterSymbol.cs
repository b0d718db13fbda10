/*
 * Provides a synth module symbol that filters an amplitude input through a chain of one-pole
 * smoothing sections, tuned by a cutoff frequency input plus a fixed offset. Create builds the
 * title, the inputs A and CF and one amplitude output, and Msg answers the host's property and
 * script requests. The three property names shown in the property bag are also the keys read back
 * in GET_PROPERTY and SET_PROPERTY, so they must stay identical in all three places. When asked
 * for its script class, the symbol emits state variables and per-sample code whose size grows with
 * Order and whose shape depends on FilterType.
 */
using System;

namespace SymbolLib
{
    public class StructIIRFilterSymbol : StructInOutSymbol
    {
        /// <summary>
        /// Public field read directly when building the script and the property values; writing it
        /// directly skips the 0 to 4000 check in FreqOffset.
        /// </summary>
        public double _FreqOffset;

        /// <summary>
        /// Lists the types offered in the Filter Type combo box and passed to
        /// FilterHelper.CheckType whenever FilterType is set.
        /// </summary>
        private FilterTypes[] SupportedTypes()
        {
            return new FilterTypes[] { FilterTypes.Lowpass, FilterTypes.Highpass };
        }

        public FilterTypes FilterType
        {
            get { return _FilterType; }
            set
            {
                // An unchanged value returns early, so the check only runs for new values.
                if (value != _FilterType)
                {
                    _FilterType = FilterHelper.CheckType(SupportedTypes(), value, FilterTypes.Lowpass);
                }
            }
        }
        public int Order
        {
            get { return _Order; }
            set
            {
                if (value != _Order)
                {
                    // Accepts 1 to 30 inclusive; 0 or 31 throws OverflowException and leaves the
                    // previous Order in place. Each unit of Order adds four smoothing sections to
                    // the generated script.
                    if ((value < 1) || (value > 30)) { throw new OverflowException("Invalid Order!" + Environment.NewLine + "Range between 1 - 30"); }
                    _Order = value;
                }
            }
        }

        public double FreqOffset
        {
            get { return _FreqOffset; }
            set
            {
                if (value != _FreqOffset)
                {
                    // Accepts 0 to 4000 inclusive and throws OverflowException otherwise. The
                    // offset is added to the CF input before the coefficient is computed, so an
                    // offset of 4000 turns a 1000 Hz cutoff into 5000 Hz.
                    if ((value < 0.0) || (value > 4000.0)) { throw new OverflowException("Invalid Frequency Offset!" + Environment.NewLine + "Range between 0 - 4000"); }
                    _FreqOffset = value;
                }
            }
        }

        /// <summary>
        /// These lookups depend on the names "A" and "CF" that Create assigns to the inputs.
        /// </summary>
        protected StructInputAmplitude InputAmplitude
        {
            get
            {
                return Inputs.GetInput("A") as StructInputAmplitude;
            }
        }
        protected StructInputFrequency InputFrequency
        {
            get
            {
                return Inputs.GetInput("CF") as StructInputFrequency;
            }
        }

        protected FilterTypes _FilterType = FilterTypes.Lowpass;
        /// <summary>
        /// Starts at 1, the smallest value the Order setter allows.
        /// </summary>
        public int _Order = 1;

        public StructIIRFilterSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);

            // The title, both inputs and the output are added only when stream is false.
            if (!stream)
            {
                TitleBar.Text = "IIR Filter";

                AddInput(new StructInputAmplitude()).Name = "A";
                StructInputFrequency sif = new StructInputFrequency();
                sif.Name = "CF";
                AddInput(sif).Text = "Cuttoff Frequency[CF]";
                AddOutput(new StructOutputAmplitude());
            }

            // Runs in both cases, so the button image always matches the current FilterType.
            SetImageButton(FilterHelper.GetImage(FilterType), false, false);

            Align();
        }

        /// <summary>
        /// Builds a per-stage state reference. For example, GenVar("p0", "2") gives "this.p02{V}",
        /// which ClassScript later rewrites with the symbol Id and, under polyphony, a voice index.
        /// </summary>
        private static string GenVar(string var, string so)
        {
            return "this." + var + so + "{V}";
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            VSynth.Script.ClassScript cs;
            string outs;
            string ids;
            string ai, sa;
            int cnt;
            string cntout;
            SMsgType<ExpandablePropertyBag> pr;
            PropBag.PropertySpec pe2;
            SMsgProperty pros;
            bool update_script;

            switch (msg)
            {
                // Answering 1 offers the monophony/polyphony voice property.
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    ret = 1;
                    break;
                // Adds three editable entries after the base class entries. Filter Type is shown
                // as a string combo box filled with the names of SupportedTypes.
                case SMsg.GET_PROPERTYBAG:
                    base.Msg(msg, param);
                    pr = (SMsgType<ExpandablePropertyBag>)param;
                    pe2 = new PropBag.PropertySpec("Filter Type", typeof(string), "", "Select the Filter Type", FilterType.ToString(), string.Empty, typeof(VSynth.ComboBoxStringListConverter));
                    pe2.Attributes = new System.Attribute[] { new Attributes.GenericAttribute(FilterHelper.TypeNames(SupportedTypes())) };
                    pr.Value.Properties.Add(pe2);
                    pr.Value.Properties.Add(new PropBag.PropertySpec("Order [1-30]", typeof(int), "", "Select Size of Order", Order));
                    pr.Value.Properties.Add(new PropBag.PropertySpec("Frequency Offset", typeof(double), "", "Value add to the input frequency", _FreqOffset));
                    break;
                case SMsg.GET_PROPERTY:
                    // Keeps the base class result and overwrites Value only for the three names
                    // this symbol owns.
                    ret = base.Msg(msg, param);
                    pros = (SMsgProperty)param;
                    if (pros.Name == "Filter Type") { pros.Value = FilterType.ToString(); }
                    else if (pros.Name == "Order [1-30]") { pros.Value = Order; }
                    else if (pros.Name == "Frequency Offset") { pros.Value = _FreqOffset; }
                    break;
                case SMsg.SET_PROPERTY:
                    base.Msg(msg, param);
                    pros = (SMsgProperty)param;
                    // update_script stays false unless one of this symbol's properties changed and
                    // pros.User is set. Only those changes push a new start/stop action of type
                    // SERVER_SCRIPT.
                    update_script = false;
                    if (pros.Name == "Filter Type")
                    {
                        // The string is turned back into a type and passed through the FilterType
                        // setter, after which the button image is refreshed.
                        FilterType = FilterHelper.TypeName((string)pros.Value);

                        ImageButton.Image.Image = FilterHelper.GetImage(FilterType);
                        Invalidate();
                        update_script = pros.User;
                    }
                    else if (pros.Name == "Order [1-30]")
                    {
                        // Casts the boxed value. The setter throws for values outside 1 to 30
                        // before update_script is set.
                        Order = (int)pros.Value;
                        update_script = pros.User;
                    }
                    else if (pros.Name == "Frequency Offset")
                    {
                        FreqOffset = (double)pros.Value;
                        update_script = pros.User;
                    }
                    if (update_script) { SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), (int)BaseLib.ActionManager.Types.SERVER_SCRIPT); }
                    break;
                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    base.Msg(msg, param);
                    cs = (VSynth.Script.ClassScript)param;

                    // outs names the output value. It is declared as a per-voice double and used
                    // below both as the result and as the input to the next stage.
                    outs = DefaultOutput.Script_GetValue();
					cs.AddInOutput("double{V}", outs);
                    cs.AddVar("double{V}", "OldFrequency");
                    cs.AddVar("double{V}", "f");
                    // fo is a shared double whose name carries its own initializer. It is
                    // formatted with the invariant culture, so the generated code always uses a
                    // dot as the decimal separator.
                    cs.AddVar("double", "fo = " + FreqOffset.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // Declares four smoothing states per stage, plus three delay states when
                    // Highpass is selected. For example, Order 3 with Highpass gives 21 stage
                    // variables.
                    for (cnt = 0; cnt < Order; ++cnt)
                    {
                        cntout = cnt.ToString();
                        cs.AddVar("double{V}", "p0" + cntout);
                        cs.AddVar("double{V}", "p1" + cntout);
                        cs.AddVar("double{V}", "p2" + cntout);
                        cs.AddVar("double{V}", "p3" + cntout);
                        if (_FilterType == FilterTypes.Highpass)
                        {
                            cs.AddVar("double{V}", "m1" + cntout);
                            cs.AddVar("double{V}", "m2" + cntout);
                            cs.AddVar("double{V}", "m3" + cntout);
                        }
                    }

                    ai = InputAmplitude.Script_GetValue();

                    ids = InputFrequency.Script_GetValue();
                    // The coefficient is recomputed when the cutoff changes or f is still zero.
                    // Example: cutoff 1000 Hz plus fo 0 at SampleRate 44100 gives
                    // f = 2*sin(pi*0.02268), about 0.1424.
                    cs.WorkFunction = "if(this.OldFrequency{V} != " + ids + " || this.f{V} == 0) {" + Environment.NewLine;
                    cs.WorkFunction += "  this.OldFrequency{V} = " + ids + ";" + Environment.NewLine;
                    cs.WorkFunction += "  this.f{V} = 2 * Math.Sin(Math.PI * ((this.OldFrequency{V} + this.fo) / SampleRate));" + Environment.NewLine;
                    cs.WorkFunction += "}" + Environment.NewLine;

                    // sa holds the expression fed into the current stage: the amplitude input for
                    // the first stage, and the previous stage's output after that.
                    sa = ai;

                    for (cnt = 0; cnt < Order; ++cnt)
                    {
                        cntout = cnt.ToString();
                        // Each line moves a state a fraction f of the way toward its input. With f
                        // at 0.5, an input of 1 and all states at zero, the first sample gives p0
                        // 0.5, p1 0.25, p2 0.125 and p3 0.0625.
                        cs.WorkFunction += GenVar("p0", cntout) + " += this.f{V} * (" + sa + " - " + GenVar("p0", cntout) + ");" + Environment.NewLine;
                        cs.WorkFunction += GenVar("p1", cntout) + " += this.f{V} * (" + GenVar("p0", cntout) + " - " + GenVar("p1", cntout) + ");" + Environment.NewLine;
                        cs.WorkFunction += GenVar("p2", cntout) + " += this.f{V} * (" + GenVar("p1", cntout) + " - " + GenVar("p2", cntout) + ");" + Environment.NewLine;
                        cs.WorkFunction += GenVar("p3", cntout) + " += this.f{V} * (" + GenVar("p2", cntout) + " - " + GenVar("p3", cntout) + ");" + Environment.NewLine;
                        // Lowpass writes p3 straight to the output. Highpass first shifts m3 from
                        // m2, then m2 from m1, then m1 from the input; this order means nothing is
                        // overwritten before it is copied. Afterwards m3 holds the stage input
                        // from two samples earlier, and the output is that delayed input minus p3.
                        if (_FilterType == FilterTypes.Lowpass)
                        {
                            // Lowpass
                            cs.WorkFunction += outs + " = " + GenVar("p3", cntout) + ";" + Environment.NewLine;
                        }
                        else
                        {
                            // Highpass
                            cs.WorkFunction += GenVar("m3", cntout) + " = " + GenVar("m2", cntout) + ";" + Environment.NewLine;
                            cs.WorkFunction += GenVar("m2", cntout) + " = " + GenVar("m1", cntout) + ";" + Environment.NewLine;
                            cs.WorkFunction += GenVar("m1", cntout) + " = " + sa + ";" + Environment.NewLine;
                            cs.WorkFunction += outs + " = " + GenVar("m3", cntout) + " - " + GenVar("p3", cntout) + ";" + Environment.NewLine;
                        }
                        // Because stages chain through outs, later stages read the value just
                        // written in the same sample. Order 2 therefore runs the signal through
                        // eight smoothing sections.
                        sa = outs;
                    }
                    cs.WorkFunction = Script_ParseInOutput(cs.WorkFunction);
                    break;

                // Other messages go to the base class, and its result is returned.
                default:
                    ret = base.Msg(msg, param);
                    break;
            }

            return ret;
        }

    }
}
