/*
 * A resize tracker whose hit test claims the pointer only over the right-middle, bottom-right and
 * bottom-middle handles; all other messages are handled by the resize tracker.
 */
using System.Drawing;
using XmlClasses;

namespace SymbolLib
{
    public class SSymbolTrackerResizeWidthHeight : SSymbolTrackerResize
    {
        public SSymbolTrackerResizeWidthHeight()
        { }

        public SSymbolTrackerResizeWidthHeight(SSymbol refSymbol) : base(refSymbol)
        {
            // The border becomes 8 (6 plus 2), and the frame grows by the same 2 to stay one
            // border outside the symbol.
            _BorderSize += 2;
            Rect.Rectangle.Inflate(2, 2);
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsg.HITTEST:   // SMsgHitTest
                    SMsgHitTest mit = (SMsgHitTest)param;

                    // A hit sets this tracker as the message's symbol and returns 1. A miss
                    // returns 0 without calling the base hit test, so the rest of the frame does
                    // not catch the pointer.
                    result = XmlRectangle.Contains(GetRectangleAbsolute(TrackerPosCoordinate.MiddleRight), mit.Point) ||
                        XmlRectangle.Contains(GetRectangleAbsolute(TrackerPosCoordinate.BottomRight), mit.Point) ||
                        XmlRectangle.Contains(GetRectangleAbsolute(TrackerPosCoordinate.BottomMiddle), mit.Point) ? 1 : 0;

                    if (result != 0)
                        mit.Symbol = this;
                    break;

                default:
                    result = base.Msg(msg, param);
                    break;
            }

            return result;
        }
    }
}
