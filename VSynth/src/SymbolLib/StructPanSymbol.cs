/*
 * Defines the Pan module, which splits amplitude input "A" between the "Left" and "Right" outputs
 * according to pan input "P". The split is shifted by the Center value. Center is exposed as the
 * "Pan Center" property through the property bag, GET_PROPERTY and SET_PROPERTY messages. On
 * MODULE_GET_SCRIPTCLASS, Msg writes a script work function that embeds Center as literal numbers.
 * Both monophony/polyphony queries get 1, so the module keeps its own polyphony handling.
 */
using System;
using System.Drawing;
using BaseLib;
using PropBag;
using VSynth.Properties;
using VSynth.Script;
using System.Globalization;

namespace SymbolLib
{
    /// <summary>
    /// Structure Pan
    /// </summary>
    public class StructPanSymbol : StructInOutSymbol
    {
        /// <summary>
        /// Center Value
        /// </summary>
        private double _Center = 0;

        public double Center
        {
            get { return _Center; }
            set
            {
                if (value != _Center)
                {
                    // The range check runs only when the value changes. Anything outside -10 to 10
                    // throws and leaves _Center unchanged.
                    if (value > 10) throw new OverflowException("CenterValue has to be smaller than 10");
                    if (value < -10) throw new OverflowException("CenterValue has to be higher -10");
                    _Center = value;
                }
            }
        }

        /// <summary>
        /// Construktor
        /// </summary>
        public StructPanSymbol()
          : base()
        {
        }

        /// <summary>
        /// Initialise symbol
        /// </summary>
        /// <param name="stream"></param>
        public override void Create(bool stream)
        {
            base.Create(stream);

            if (!stream)
            {
                TitleBar.Text = "Pan";

                StructInputAmplitude p = new StructInputAmplitude();
                // The names "P" and "A" appear as {I:P} and {I:A} in the generated work function.
                p.Name = "P";
                p.Text = "Pan";
                AddInput(p);

                StructInputAmplitude a = new StructInputAmplitude();
                a.Name = "A";
                AddInput(a);

                StructOutputAmplitude l = new StructOutputAmplitude();
                // "Left" and "Right" are the keys that Outputs.GetOutput uses when the script is
                // built.
                l.Name = "Left";
                l.Text = "Left[L]";
                AddOutput(l);

                StructOutputAmplitude r = new StructOutputAmplitude();
                r.Name = "Right";
                r.Text = "Right[R]";
                AddOutput(r);
            }

            Image img = VSynth.Properties.Resources.panImage;
            // The image is mirrored horizontally before it becomes the button image.
            img.RotateFlip(RotateFlipType.RotateNoneFlipX);
            SetImageButton(img, false, false);

            Align();
        }

        /// <summary>
        /// Messages
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case (int)SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                case (int)SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                    // We want a own Polyphone Implementation so no default implementation will be loaded.
                    ret = 1;
                    break;
                case (int)SMsg.GET_PROPERTYBAG:
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> paramB = (SMsgType<ExpandablePropertyBag>)param;
                    // This name must match the "Pan Center" checks in GET_PROPERTY and
                    // SET_PROPERTY. The default shown is 0.
                    paramB.Value.Properties.Add(new PropertySpec("Pan Center", typeof(double), String.Empty, "Set Center Value", 0));
                    break;
                case (int)SMsg.GET_PROPERTY:
                    ret = base.Msg(msg, param);
                    SMsgProperty paramC = (SMsgProperty)param;

                    if (paramC.Name == "Pan Center")
                        paramC.Value = _Center;
                    break;
                case (int)SMsg.SET_PROPERTY:
                    base.Msg(msg, param);
                    SMsgProperty paramD = (SMsgProperty)param;

                    bool newFunction = false;
                    if (paramD.Name == "Pan Center")
                    {
                        // Value must hold a boxed double, or the cast throws. A value beyond ±10
                        // makes the Center setter throw.
                        Center = (double)paramD.Value;
                        // Only a change made by the user leads to the action below.
                        newFunction = paramD.User;
                    }

                    if (newFunction)
                        SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);
                    break;
                case (int)SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    base.Msg(msg, param);
                    ClassScript sparam = (ClassScript)param;

                    string left = Outputs.GetOutput("Left").Script_GetValue();
                    string right = Outputs.GetOutput("Right").Script_GetValue();

                    // Both outputs are registered as script variables before the work function
                    // refers to them.
                    sparam.AddInOutput("double{V}", left);
                    sparam.AddInOutput("double{V}", right);

                    // The invariant culture keeps a '.' decimal separator in the generated code,
                    // whatever the locale. Example with Center 0: cent is 0, centLeft and
                    // centRight are both 0.5. For P=0.2, Left=0.7A and, because 0.2<0.5,
                    // Right=0.3A. For P=-0.2, Right=0.7A and, because -0.2>-0.5, Left=0.3A.
                    string cent = _Center.ToString(CultureInfo.InvariantCulture);
                    string centLeft = (0.5 - _Center).ToString(CultureInfo.InvariantCulture);
                    string centRight = (0.5 + _Center).ToString(CultureInfo.InvariantCulture);

                    sparam.WorkFunction = "if({I:P} > " + cent + ") {" + Environment.NewLine;
                    sparam.WorkFunction += "  " + left + " = {I:A} * ({I:P} + " + centLeft + ");" + Environment.NewLine;
                    sparam.WorkFunction += "  if({I:P} < " + centRight + ") {" + Environment.NewLine;
                    sparam.WorkFunction += "    " + right + " = {I:A} * (" + centRight + " - {I:P});" + Environment.NewLine;
                    sparam.WorkFunction += "  } else {" + Environment.NewLine;
                    // With Center 0, a P of 0.5 or more silences Right.
                    sparam.WorkFunction += "    " + right + " = 0;" + Environment.NewLine;
                    sparam.WorkFunction += "  }" + Environment.NewLine;

                    sparam.WorkFunction += "} else {" + Environment.NewLine;
                    sparam.WorkFunction += "  " + right + " = {I:A} * -({I:P} - " + centRight + ");" + Environment.NewLine;
                    sparam.WorkFunction += "  if({I:P} > " + ((_Center - 0.5).ToString(CultureInfo.InvariantCulture)) + ") {" + Environment.NewLine;
                    sparam.WorkFunction += "    " + left + " = {I:A} * ({I:P} + " + centLeft + ");" + Environment.NewLine;
                    sparam.WorkFunction += "  } else {" + Environment.NewLine;
                    // With Center 0, a P of -0.5 or less silences Left.
                    sparam.WorkFunction += "    " + left + " = 0;" + Environment.NewLine;
                    sparam.WorkFunction += "  }" + Environment.NewLine;
                    sparam.WorkFunction += "}" + Environment.NewLine;

                    // The {I:P} and {I:A} placeholders are resolved only after the whole function
                    // text has been assembled.
                    sparam.WorkFunction = Script_ParseInOutput(sparam.WorkFunction);
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }

    }
}
