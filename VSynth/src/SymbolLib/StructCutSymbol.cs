/*
 * Cut module that limits a signal to a band set by a second input. Create adds the Cut[C] input, a
 * second input and one output, and builds the button image; when the script class is requested,
 * Msg writes a work function that clamps one input to plus or minus the absolute value of the
 * other. The image shows the same idea: a sine flattened at ±0.6 with green reference lines at
 * those levels.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using VSynth.Script;

namespace SymbolLib
{
    public class StructCutSymbol : StructInOutSymbol
    {

        public StructCutSymbol()
        {
        }


        #region Symbol methods

        //----------------------------------------------------------------
        #region Button
        //----------------------------------------------------------------
        private void SetImage(bool invalidate)
        {
            // Drawn at 96x96 and then shrunk to a 32x32 thumbnail for the button.
            Size size = new Size(96, 96);
            using (Image imageSine = new Bitmap(size.Width, size.Height))
            {
                using (Graphics g = Graphics.FromImage(imageSine))
                {
                    using (Pen penHigh = new Pen(Color.DarkBlue, 2))
                    {
                        // The wide light pen is drawn first and the narrow dark pen over it, which
                        // gives each segment a light edge.
                        using (Pen penLow = new Pen(Color.LightBlue, 3))
                        {
                            Rectangle rect = new Rectangle(Point.Empty, size);
                            Utilities.GraphicHelper.PaintHorizontalGrid(g, Color.Gray, rect, 4, DashStyle.Dash);
                            Utilities.GraphicHelper.PaintVerticalGrid(g, Color.Gray, rect, 4, DashStyle.Dash);

                            // One sine sample per pixel column; s[0] gives the starting point of
                            // the first segment.
                            Utilities.WaveGenerator sg = new Utilities.WaveGenerator(size.Width);
                            double[] s = sg.Sinus;
                            int xold = 0;
                            // Half the height, rounded down: (96 - 1) >> 1 = 47, the vertical
                            // centre line; y grows downwards, so positive samples are drawn above
                            // it.
                            int height = (size.Height - 1) >> 1;
                            int yold = height - (int)Math.Round(s[0] * height);
                            for (int x = 0; x < size.Width; x++)
                            {
                                // Clamping to ±0.6 flattens the peaks; a clamped 0.6 maps to y =
                                // 47 - round(28.2) = 19.
                                if (s[x] < -0.6)
                                    s[x] = -0.6;
                                else if (s[x] > 0.6)
                                    s[x] = 0.6;
                                int y = height - (int)Math.Round(s[x] * height);
                                g.DrawLine(penLow, xold, yold, x, y);
                                g.DrawLine(penHigh, xold, yold, x, y);
                                xold = x;
                                yold = y;
                            }

                            // clip = (int)(47 * 0.6) = 28, so the green lines sit at y 19 and 75,
                            // along the flattened peaks.
                            int clip = (int)(height * 0.6);
                            //...ref lines
                            g.DrawLine(Pens.Green, 0, height - clip, size.Width, height - clip);
                            g.DrawLine(Pens.Green, 0, height + clip, size.Width, height + clip);
                        }
                    }
                }
                SetImageButton(Utilities.GraphicHelper.GetThumbnailImage(imageSine, new Size(32, 32)), false, false);
            }
            // Repaints only on request; Create passes false.
            if (invalidate)
            {
                Invalidate();
            }
        }
        #endregion


        public override void Create(bool stream)
        {
            base.Create(stream);

            if (!stream)
            {
                TitleBar.Text = "Cut";

                // Cut[C] is the first input added and the unnamed signal input the second.
                StructInputAmplitude inputCut = (StructInputAmplitude)AddInput(new StructInputAmplitude());
                inputCut.Text = "Cut[C]";
                StructInputAmplitude inputIn = (StructInputAmplitude)AddInput(new StructInputAmplitude());

                StructOutputAmplitude outputOut = (StructOutputAmplitude)AddOutput(new StructOutputAmplitude());
            }
            // The image is rebuilt on every Create, including loading from a stream.
            SetImage(false);
            Align();
        }


        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                default:
                    if (msg == SMsgVSynth.MODULE_GET_SCRIPTCLASS)
                    {
                        // The base class runs first, then the work function is written from
                        // scratch, replacing any earlier text.
                        base.Msg(msg, param);
                        ClassScript script = (ClassScript)param;
                        string outString = DefaultOutput.Script_GetValue();
                        script.AddInOutput("double{V}", outString);
                        // cutAbs = |{I:1}|, so a negative cut level works like a positive one. For
                        // example, {I:1} = -0.4 with {I:2} = 0.7 gives 0.4, {I:2} = -0.9 gives
                        // -0.4, and {I:2} = 0.2 passes unchanged; a cut of 0 makes every output 0.
                        script.WorkFunction = "double cutAbs = Math.Abs({I:1});" + Environment.NewLine;
                        script.WorkFunction = script.WorkFunction + "if({I:2} > cutAbs) {" + Environment.NewLine;
                        script.WorkFunction = script.WorkFunction + outString + " = cutAbs;" + Environment.NewLine;
                        script.WorkFunction = script.WorkFunction + "} else if({I:2} < -cutAbs) {" + Environment.NewLine;
                        script.WorkFunction = script.WorkFunction + outString + " = -cutAbs;" + Environment.NewLine;
                        script.WorkFunction = script.WorkFunction + "} else {" + Environment.NewLine;
                        script.WorkFunction = script.WorkFunction + outString + " = {I:2};" + Environment.NewLine;
                        script.WorkFunction = script.WorkFunction + "}" + Environment.NewLine;
                        // Placeholders are resolved only after the whole function has been
                        // assembled.
                        script.WorkFunction = Script_ParseInOutput(script.WorkFunction);
                        break;
                    }
                    ret = base.Msg(msg, param);
                    break;

                // Messages SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY and
                // SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY are answered with 1 without
                // passing them to the base class.
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    ret = 1;
                    break;

            }
            return ret;
        }
        #endregion
    }
}
