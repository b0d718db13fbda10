/*
 * Confines a rectangular group to its own bounds. Paint draws with the clip narrowed to the
 * current clip intersected with GetRect, then restores the old clip, and HITTEST ignores points
 * outside Rect.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SymbolLib
{
    public class SSymbolGroupRectRegion : SSymbolGroupRect
    {
        public SSymbolGroupRectRegion()
        {
        }

        public override void Paint(PaintArgs e)
        {
            Region oldClip = e.Graphics.Clip;
            using (Region rgn = oldClip.Clone())
            {
                rgn.Intersect(GetRect);
                e.Graphics.Clip = rgn;
                base.Paint(e);
                e.Graphics.Clip = oldClip;
            }
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
                case SMsg.HITTEST:
                    SMsgHitTest data = (SMsgHitTest)param;
                    // Points outside Rect return 0 with no further handling; points inside go to
                    // DefaultMsg.
                    if (Rect.Contains(data.Point))
                        result = base.DefaultMsg(msg, param);
                    break;

                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }
    }
}
