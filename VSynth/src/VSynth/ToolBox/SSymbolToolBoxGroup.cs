/*
 * A bold toolbox section heading drawn as "- text -" on a vertical light gray gradient with a
 * steel blue border. Create(false) runs first, so the settings after it are applied on top of it,
 * and a new heading is 100×17.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using SymbolLib;

namespace VSynth.ToolBox
{
    public class SSymbolToolBoxGroup : SSymbolText
    {
        public SSymbolToolBoxGroup(string text)
        {
            Create(false);

            Text = "- " + text + " -";

            PropBackColor = Color.WhiteSmoke;
            PropFrontColor = Color.Gainsboro;
            GradientMode = LinearGradientMode.Vertical;
            ShowGradient = true;

            TextAlign = ContentAlignment.MiddleLeft;
            Padding.Padding.Left = 2;
            PropFont = new Font(PropFont, PropFont.Style | FontStyle.Bold);
            PropTopLeftColor = Color.LightSteelBlue;
            PropBottomRightColor = Color.LightSteelBlue;
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                ResizeTo(100, 17, false);
            }
        }
    }
}
