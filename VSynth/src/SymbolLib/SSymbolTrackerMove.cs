/*
 * Drags every selected symbol together. Its frame is the referenced symbol's rectangle grown by a
 * 4-pixel border on each side. On mouse move it clamps the step so the union of all selected
 * symbols stays inside the parent's client area, offsets each tracker's symbol by the clamped
 * step, and re-fits any tracker frame that no longer matches its symbol.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace SymbolLib
{
    public class SSymbolTrackerMove : SSymbolTracker
    {
        public SSymbolTrackerMove()
        { }

        public SSymbolTrackerMove(SSymbol refSymbol) : base(refSymbol)
        {
            _BorderSize = 4;
            Rect.Rectangle.Inflate(_BorderSize, _BorderSize);
        }

        /*******************************************************************************
         * Maus Messages
         */
        protected override void MsgMouseDown(SMsgMouse msgMouse)
        {
            // Repaints the frame when the drag starts.
            Invalidate();
        }

        protected override void MsgMouseMove(SMsgMouse msgMouse, int diff_X, int diff_Y)
        {
            int currentX = Rect.Rectangle.Left + diff_X;
            int currentY = Rect.Rectangle.Top + diff_Y;

            Rectangle range = RangeRect;
            SSymbolList symbols = SelectedSymbols();
            Rectangle unionRect = symbols.GetRect;

            // These bounds keep the union of the selected symbols inside the range by shifting the
            // range by this tracker's offset from the union edges. Example: range 0..200, tracker
            // left 50, union 40..120 gives minStartX 10 and maxEndX 130, so the group may move 40
            // left or 80 right.
            int minStartX = range.Left + Rect.Rectangle.Left - unionRect.Left;
            int minStartY = range.Top + Rect.Rectangle.Top - unionRect.Top;
            int maxEndX = range.Right + (Rect.Rectangle.Left - unionRect.Right);
            int maxEndY = range.Bottom + (Rect.Rectangle.Top - unionRect.Bottom);

            // Reaching maxEndX exactly snaps to the same value; the same clamp applies to Y below.
            if (currentX < minStartX)
                currentX = minStartX;
            else if (currentX >= maxEndX)
                currentX = maxEndX;

            if (currentY < minStartY)
                currentY = minStartY;
            else if (currentY >= maxEndY)
                currentY = maxEndY;

            int diffX = currentX - Rect.Rectangle.Left;
            int diffY = currentY - Rect.Rectangle.Top;

            // The clamped step goes to each tracker in the group, this one included. A frame whose
            // inner rectangle no longer equals its symbol is invalidated at its old and new place
            // and rebuilt with this tracker's border size.
            foreach (SSymbolTracker tracker in (List<SSymbol>)Parent.List)
            {
                tracker.RefSymbol.Offset(diffX, diffY, true);
                Rectangle r = tracker.Rect.Rectangle;
                r.Inflate(-_BorderSize, -_BorderSize);

                if (r != tracker.RefSymbol.GetRect)
                {
                    tracker.Invalidate();
                    tracker.Rect.Rectangle = tracker.RefSymbol.GetRect;
                    tracker.Rect.Rectangle.Inflate(_BorderSize, _BorderSize);
                    tracker.Invalidate();
                }
            }
        }

        /*************************************************/
        public override void Paint(PaintArgs e)
        {
            // Draws only the outline; the move tracker has no handles.
            DrawOutlineFocusRect(e.Graphics, true);
        }
    }
}
