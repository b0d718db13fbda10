/*
 * Draws a group-box frame: an etched rectangle whose top edge breaks around a centred caption.
 * Create gives new boxes a dark top-left and a light bottom-right color. Paint draws each edge as
 * a dark line paired with a light line one pixel beside it, then draws the caption in the gap.
 * Paint does not call the base, so none of SSymbolText's own painting runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SymbolLib
{
    //--------------------------------------------------

    public class SSymbolGroupBox : SSymbolText
    {
        //--------------------------------------------------
        public SSymbolGroupBox()
        {
        }
        //--------------------------------------------------
        public override void Create(bool stream)
        {
            base.Create(stream);

            // Colors are set only for new boxes; loaded boxes keep their stored colors.
            if (!stream)
            {
                PropBottomRightColor = Color.WhiteSmoke;
                PropTopLeftColor = Color.DarkGray;
            }
        }

		//--------------------------------------------------
		public override void Paint( PaintArgs e )	//paintgroupbox
		{
			SizeF sf = e.Graphics.MeasureString( Text, Font.Font );
            // h places the top edge at the caption's vertical middle, and w is the length of each
            // top-edge piece on either side of the caption. Example: a box 100 wide with a caption
            // 39 wide gives round(40) = 40 and w = 30, so the top edge runs from 0 to 30 and from
            // 70 to 100.
            int h = (int)(sf.Height / 2f);
            int w = (Rect.Rectangle.Width - (int)Math.Round((double)(sf.Width + 1f))) >> 1;
            // A caption wider than the box makes w 0, which leaves no top edge.
            if (w < 0)
                w = 0;


            using (Pen strongDk = new Pen(PropTopLeftColor))
            {
                using (Pen LightWt = new Pen(PropBottomRightColor))
                {
                    e.Graphics.DrawLine(strongDk, Rect.Rectangle.Left, Rect.Rectangle.Top + h, Rect.Rectangle.Left + w, Rect.Rectangle.Top + h);
                    e.Graphics.DrawLine(LightWt, Rect.Rectangle.Left, Rect.Rectangle.Top + 1 + h, Rect.Rectangle.Left + w, Rect.Rectangle.Top + h + 1);

                    e.Graphics.DrawLine(strongDk, Rect.Rectangle.Right, Rect.Rectangle.Top + h, Rect.Rectangle.Right - w, Rect.Rectangle.Top + h);
                    e.Graphics.DrawLine(LightWt, Rect.Rectangle.Right, Rect.Rectangle.Top + 1 + h, Rect.Rectangle.Right - w, Rect.Rectangle.Top + h + 1);

                    e.Graphics.DrawLine(strongDk, Rect.Rectangle.Left, Rect.Rectangle.Top + h, Rect.Rectangle.Left, Rect.Rectangle.Bottom);
                    e.Graphics.DrawLine(LightWt, Rect.Rectangle.Left + 1, Rect.Rectangle.Top + 1 + h, Rect.Rectangle.Left + 1, Rect.Rectangle.Bottom);

                    e.Graphics.DrawLine(strongDk, Rect.Rectangle.Left, Rect.Rectangle.Bottom - 1, Rect.Rectangle.Right, Rect.Rectangle.Bottom - 1);
                    e.Graphics.DrawLine(LightWt, Rect.Rectangle.Left, Rect.Rectangle.Bottom, Rect.Rectangle.Right, Rect.Rectangle.Bottom);

                    e.Graphics.DrawLine(strongDk, Rect.Rectangle.Right - 1, Rect.Rectangle.Bottom - 1, Rect.Rectangle.Right - 1, Rect.Rectangle.Top + h);
                    e.Graphics.DrawLine(LightWt, Rect.Rectangle.Right, Rect.Rectangle.Bottom, Rect.Rectangle.Right, Rect.Rectangle.Top + h);
                }
            }
            using (Brush stringBrush = new SolidBrush(PropFontColor))
            {
                // The caption is drawn between the two top-edge pieces using the symbol's
                // TextFormat.
                RectangleF stringRect = RectangleF.FromLTRB(Rect.Rectangle.Left + w, Rect.Rectangle.Top, Rect.Rectangle.Right - w, Rect.Rectangle.Top + sf.Height);
                e.Graphics.DrawString(Text, Font.Font, stringBrush, stringRect, TextFormat);
            }
		}

	};
    //--------------------------------------------------
}
