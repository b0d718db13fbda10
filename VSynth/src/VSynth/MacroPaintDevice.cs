/*
 * Paints with one reference symbol's top-left corner at the origin: each offset is that corner's
 * coordinate, negated and multiplied by the scale. Scrolling is sized to that symbol alone.
 */
using System.Drawing;
using SymbolLib;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace VSynth
{
    public class MacroPaintDevice : SPaintDevice
    {
        SSymbol _RefSymbol;
               
        public MacroPaintDevice(ScrollableControl control, SSymbol refSymbol) : base(control)
        {
            _RefSymbol = refSymbol;
        }

        public override float OffsetX
        {
            get
            {
                return -ScaleX * _RefSymbol.GetRect.Left;
            }
        }

        public override float OffsetY
        {
            get
            {
                return -ScaleY * _RefSymbol.GetRect.Top;
            }
        }

        // This one does not scroll the drawing area
        public override void UpdateScroller(Rectangle range)
        {
            // Whatever range is passed in is replaced by the symbol's own size, placed at the
            // origin.
            range = _RefSymbol.GetRect;
            range.X = 0;
            range.Y = 0;            
            base._UpdateScroller(range);
        }          
    }
}
