/*
 * Crossfade module with a control input C and two signals A1 and A2 that are mixed into one
 * output. Center, held between -10 and 10, shifts the point where the mix changes. It is edited
 * through the "Crossfade Center" property, and when the module's script class is requested, Msg
 * writes a work function that embeds the Center value as literal numbers.
 */
using System;
using System.Globalization;
using VSynth.Script;
using PropBag;

namespace SymbolLib
{
    public class StructCrossfadeSymbol : StructInOutSymbol
    {
        double _Center;
        public double Center
        {
            get { return _Center; }
            set
            {
                // Setting the same value does nothing; values above 10 or below -10 throw
                // OverflowException and leave the old value in place.
                if (value != _Center)
                {
                    if (value > 10)
                        throw new OverflowException("CenterValue has to be smaller than 10");
                    if (value < -10)
                        throw new OverflowException("CenterValue has to be higher -10");
                    _Center = value;
                }
            }
        }

        public StructCrossfadeSymbol()
        {
        }


        #region Symbol & events

        public override void Create(bool stream)
        {
            base.Create(stream);

            if (!stream)
            {
                //Title
                TitleBar.Text = "Crossfade";

                StructInputAmplitude input;
                // The input names C, A1 and A2 match the {I:C}, {I:A1} and {I:A2} placeholders in
                // the script.
                input = new StructInputAmplitude(); input.Name = "C"; input.Text = "Crossfade";
                AddInput(input);
                input = new StructInputAmplitude(); input.Name = "A1"; input.Text = "Analog 1[A1]";
                AddInput(input);
                input = new StructInputAmplitude(); input.Name = "A2"; input.Text = "Analog 2[A2]";
                AddInput(input);

                AddOutput(new StructOutputAmplitude());
            }
            // The image button is set on both paths, including loading from a stream.
            SetImageButton(VSynth.Properties.Resources.panImage, false, false);
            Align();
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                // Answered with 1 here and not passed to the base class.
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    ret = 1;
                    break;

                case SMsg.GET_PROPERTYBAG:
                    // The base class runs first so its properties are listed before "Crossfade
                    // Center", which is offered with a default of 0.
                    base.Msg(msg, param);
                    {
                        SMsgType<ExpandablePropertyBag> pb = (SMsgType<ExpandablePropertyBag>)param;
                        pb.Value.Properties.Add(new PropertySpec("Crossfade Center", typeof(double),
                            string.Empty, "Set Center Value", 0));
                    }
                    break;

                case SMsg.GET_PROPERTY:
                    ret = base.Msg(msg, param);
                    {
                        SMsgProperty ppg = (SMsgProperty)param;
                        if (ppg.Name == "Crossfade Center")
                        {
                            ppg.Value = _Center;
                        }
                    }
                    break;

                case SMsg.SET_PROPERTY:
                    base.Msg(msg, param);
                    {
                        SMsgProperty ppg = (SMsgProperty)param;
                        bool res = false;
                        if (ppg.Name == "Crossfade Center")
                        {
                            // The value must arrive as a boxed double; the Center setter's range
                            // check applies, so an out-of-range edit throws here.
                            this.Center = (double)ppg.Value;
                            // Only changes flagged as coming from the user are reported to the
                            // action manager; other sets change Center without that report.
                            res = ppg.User;
                        }
                        if (res)
                            SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
                    }
                    break;

                default:
                    if (msg == SMsgVSynth.MODULE_GET_SCRIPTCLASS)
                    {
                        base.Msg(msg, param);
                        ClassScript script = (ClassScript)param;
                        string outString = DefaultOutput.Script_GetValue();
                        script.AddInOutput("double{V}", outString);
                        // Invariant culture keeps a dot as the decimal separator in the script
                        // text whatever the system locale, so 0.25 never becomes "0,25".
                        string strCenter = _Center.ToString(CultureInfo.InvariantCulture);
                        // With c = Center, A1's weight is C + (0.5 - c) and A2's weight is (0.5 +
                        // c) - C.
                        string strMirror = (0.5 - _Center).ToString(CultureInfo.InvariantCulture);
                        string strMax = (0.5 + _Center).ToString(CultureInfo.InvariantCulture);

                        // Worked example with c = 0: C = 0.25 gives A1*0.75 + A2*0.25; C = 0.5
                        // gives A1*1.0 only, since 0.5 is not below 0.5; C = -0.25 takes the else
                        // branch and gives A2*0.75 + A1*0.25; C = -0.75 gives A2*1.25 only.
                        script.WorkFunction = "if({I:C} >= " + strCenter + ") {" + Environment.NewLine;
                        script.WorkFunction += "  " + outString + " = {I:A1} * ({I:C} + " + strMirror + ");" + Environment.NewLine;
                        script.WorkFunction += "  if({I:C} < " + strMax + ")" + Environment.NewLine;
                        script.WorkFunction += "    " + outString + " += {I:A2} * (" + strMax + " - {I:C});" + Environment.NewLine;
                        script.WorkFunction += "} else {" + Environment.NewLine;
                        script.WorkFunction += "    " + outString + " = {I:A2} * (" + strMax + " - {I:C});" + Environment.NewLine;
                        script.WorkFunction += "  if({I:C} > " + (_Center - 0.5).ToString(CultureInfo.InvariantCulture) + ")" + Environment.NewLine;
                        script.WorkFunction += "    " + outString + " += {I:A1} * ({I:C} + " + strMirror + ");" + Environment.NewLine;
                        script.WorkFunction += "}" + Environment.NewLine;
                        // Placeholders are replaced only after the whole function has been
                        // assembled.
                        script.WorkFunction = Script_ParseInOutput(script.WorkFunction);
                        break;
                    }
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
        #endregion
    }
}
