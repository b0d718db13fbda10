/*
 * Draws a bevelled rectangular outline that is thickOutline pixels wide, with one pen for the top
 * and left edges and another for the bottom and right edges. The Color overload creates both pens,
 * passes them to the Pen overload and disposes them when drawing is done.
 */
using System.Drawing;

namespace SymbolLib
{
    //------------------------------------------
    public class GraphicHelper : Utilities.GraphicHelper
    {
        //------------------------------------------
        public static void PaintOutline(Graphics g, Pen penTopLeft, Pen penBottomRight, Rectangle rect, int thickOutline)
        {
            // Each pass moves all four lines one pixel inward: with thickOutline 3, the top rows
            // are Top, Top+1 and Top+2, and the right columns are Right, Right-1 and Right-2. Zero
            // or a negative thickness draws nothing.
            for (int n = 0; n < thickOutline; n++)
            {
                g.DrawLine(penTopLeft, rect.Left, rect.Top + n, rect.Right, rect.Top + n);
                g.DrawLine(penTopLeft, rect.Left + n, rect.Top, rect.Left + n, rect.Bottom );
                g.DrawLine(penBottomRight, rect.Right - n, rect.Top, rect.Right - n, rect.Bottom );
                g.DrawLine(penBottomRight, rect.Left, rect.Bottom - n, rect.Right, rect.Bottom - n);
            }
        }
        //------------------------------------------
        public static void PaintOutline(Graphics g, Color colorTopLeft, Color colorBottomRight, Rectangle rect, int thickOutline)
        {
            using (Pen penTopLeft = new Pen(colorTopLeft))
            {
                using (Pen penBottomRight = new Pen(colorBottomRight))
                {
                    PaintOutline(g, penTopLeft, penBottomRight, rect, thickOutline);
                }
            }
        }
    }

}
