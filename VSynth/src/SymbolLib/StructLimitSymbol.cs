/*
 * Builds a synth module with two amplitude inputs and one amplitude output. Its generated script
 * divides the first input by the sum of both inputs' magnitudes. It also draws a 96x96 icon of a
 * diagonal line and two saturating curves, shrunk to 32x32 for its button. Create adds the default
 * ports only for a new symbol, then builds the icon and aligns, while Msg supplies the script code
 * and answers the voice-mode property queries.
 */
using System;
using System.Drawing;
using Utilities;

namespace SymbolLib
{
    public class StructLimitSymbol : StructInOutSymbol
    {
        public StructLimitSymbol()
            : base()
        {
            // do nothing
        }

        /// <summary>
        /// Plots y = x / (x + coefficient) scaled by the width and flipped so it rises upward, so a
        /// smaller coefficient climbs faster. With width 96 and coefficient 30, x = 30 gives 0.5 *
        /// 96 = 48, so row 48; with coefficient 5 the same row is reached at x = 5. The coefficient
        /// should be positive so the first point is not 0 / 0.
        /// </summary>
        private void DrawLineCurve(Graphics g, Size size, double coefficient)
        {
            using (Pen penWhite = new Pen(Color.Green, 1))
            using (Pen penBlue = new Pen(Color.SpringGreen, 2))
            {
                int prevx = 0;
                int prevy = size.Height;
                for (int curx = 0; curx < size.Width; curx++)
                {
                    double x = curx;
                    double y = x / (x + coefficient);
                    y *= size.Width;
                    int cury = (int)Math.Round(size.Height - y);
                    // The wider pen is drawn first and the thinner one over it, so each segment
                    // gets an edge in the other colour.
                    g.DrawLine(penBlue, prevx, prevy, curx, cury);
                    g.DrawLine(penWhite, prevx, prevy, curx, cury);
                    prevx = curx;
                    prevy = cury;
                }
            }
        }

        private void SetImage(bool invalidate)
        {
            Size bitmapSize = new Size(96, 96);
            using (Image img = new Bitmap(bitmapSize.Width, bitmapSize.Height))
            {
                using (Graphics pic = Graphics.FromImage(img))
                using (Pen penWhite = new Pen(Color.DarkBlue, 2))
                using (Pen penBlue = new Pen(Color.LightBlue, 3))
                {

                    Rectangle rect = new Rectangle(Point.Empty, bitmapSize);
                    GraphicHelper.PaintHorizontalGrid(pic, Color.Gray, rect, 4, System.Drawing.Drawing2D.DashStyle.Dash);
                    GraphicHelper.PaintVerticalGrid(pic, Color.Gray, rect, 4, System.Drawing.Drawing2D.DashStyle.Dash);

                    int prevx = 0;
                    int prevy = bitmapSize.Height;
                    // Straight diagonal from the bottom-left corner: cury = 96 - curx, so x = 48
                    // lands on row 48.
                    for (int curx = 0; curx < bitmapSize.Width; curx++)
                    {
                        int cury = bitmapSize.Height - curx;
                        pic.DrawLine(penBlue, prevx, prevy, curx, cury);
                        pic.DrawLine(penWhite, prevx, prevy, curx, cury);
                        prevx = curx;
                        prevy = cury;
                    }

                    DrawLineCurve(pic, bitmapSize, 30);
                    DrawLineCurve(pic, bitmapSize, 5);
                }
                this.SetImageButton(GraphicHelper.GetThumbnailImage(img, new Size(32, 32)), false, false);
            }
        }

        #region ISSymbol Members

        public override void Create(bool stream)
        {
            base.Create(stream);
            // Title and ports are added only when stream is false; the image and alignment below
            // run in both cases.
            if (!stream)
            {
                // default values
                TitleBar.Text = "Limit 1";
                AddInput(new StructInputAmplitude());
                AddInput(new StructInputAmplitude()).Text = "Curve[C]";
                AddOutput(new StructOutputAmplitude());
            }
            SetImage(false);
            this.Align();
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    {
                        // The base handler runs first on the same script object; this case then
                        // adds the output variable and the work code.
                        base.Msg(msg, param);
                        VSynth.Script.ClassScript obj = (VSynth.Script.ClassScript)param;
                        string output_id = this.DefaultOutput.Script_GetValue();
                        // out var
                        obj.AddInOutput("double{V}", output_id);
                        // The generated code sums both magnitudes into the output, then divides
                        // input 1 by that sum when it is not zero. With I1 = 0.6 and I2 = 0.2 the
                        // sum is 0.8 and the output 0.75. The result never exceeds 1 in magnitude
                        // and stays 0 when both inputs are 0.
                        obj.WorkFunction = output_id + " = Math.Abs({I:1}) + Math.Abs({I:2});" + Environment.NewLine;
                        obj.WorkFunction += "if(" + output_id + " != 0)" + Environment.NewLine;
                        obj.WorkFunction += output_id + " = {I:1} / " + output_id + ";" + Environment.NewLine;
                        obj.WorkFunction = Script_ParseInOutput(obj.WorkFunction);
                    }
                    break;
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    // Answering 1 offers the monophony/polyphony voice property.
                    ret = 1;
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }

        #endregion
    }
}
