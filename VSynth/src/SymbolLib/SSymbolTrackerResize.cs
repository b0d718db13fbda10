/*
 * Adds square grab handles to the frame for resizing the referenced symbol, and falls back to
 * moving the selection when a press misses them. The border grows by 2 over the move tracker's,
 * and the frame is inflated to match. GetRectangle places the handles relative to the frame,
 * GetPosCoordinat hit-tests them, and the handle found at mouse down is kept for the whole drag
 * and also picks the cursor. MsgMouseMove turns the pointer delta into a new position and size,
 * clamped to the parent's client area and the symbol's minimum size.
 */
using System.Drawing;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using XmlClasses;

namespace SymbolLib
{
    public class SSymbolTrackerResize : SSymbolTrackerMove
    {
        /// <summary>
        /// Handle pressed at mouse down; the cursor and move code read it for the rest of the drag.
        /// </summary>
        private TrackerPosCoordinate _CurrentPosCoordinat;

        [XmlIgnore]
        public Size RefSymbolMinimumSize
        {
            get
            {
                Size size = RefSymbol.MinimumSize;
                if (size == Size.Empty)
                {
                    size.Width = 1;
                    size.Height = 1;
                }
                return size;
            }
        }

        public SSymbolTrackerResize()
        { }

        public SSymbolTrackerResize(SSymbol refSymbol) : base(refSymbol)
        {
            // The border becomes 6 (the move tracker's 4 plus 2), and the extra 2-pixel inflation
            // keeps the frame exactly one border outside the symbol.
            _BorderSize += 2;

            Rect.Rectangle.Inflate(2, 2);
        }

        protected Rectangle GetRectangle(TrackerPosCoordinate pos)
        {
            // Handles are border-sized squares offset from the frame's top-left, and half the
            // border centres the middle ones. Example: a 100x50 frame with border 6 puts TopMiddle
            // at (47,0), MiddleRight at (94,22) and BottomRight at (94,44).
            int minimalSize = _BorderSize >> 1;

            Rectangle r;

            switch (pos)
            {
                case TrackerPosCoordinate.TopLeft:
                    r = new Rectangle(0, 0, _BorderSize, _BorderSize);
                    break;
                case TrackerPosCoordinate.TopMiddle:
                    r = new Rectangle((Rect.Rectangle.Width >> 1) - minimalSize, 0, _BorderSize, _BorderSize);
                    break;
                case TrackerPosCoordinate.TopRight:
                    r = new Rectangle(Rect.Rectangle.Width - _BorderSize, 0, _BorderSize, _BorderSize);
                    break;
                case TrackerPosCoordinate.MiddleRight:
                    r = new Rectangle(Rect.Rectangle.Width - _BorderSize,
                        (Rect.Rectangle.Height >> 1) - minimalSize, _BorderSize, _BorderSize);
                    break;
                case TrackerPosCoordinate.BottomRight:
                    r = new Rectangle(Rect.Rectangle.Width - _BorderSize, Rect.Rectangle.Height - _BorderSize,
                        _BorderSize, _BorderSize);
                    break;
                case TrackerPosCoordinate.BottomMiddle:
                    r = new Rectangle((Rect.Rectangle.Width >> 1) - minimalSize,
                        Rect.Rectangle.Height - _BorderSize, _BorderSize, _BorderSize);
                    break;
                case TrackerPosCoordinate.LeftBottom:
                    r = new Rectangle(0, Rect.Rectangle.Height - _BorderSize, _BorderSize, _BorderSize);
                    break;
                case TrackerPosCoordinate.LeftMiddle:
                    r = new Rectangle(0, (Rect.Rectangle.Height >> 1) - minimalSize,
                        _BorderSize, _BorderSize);
                    break;
                // Any other position, including All, yields the frame deflated by the border.
                default:
                    r = Rect.Rectangle;
                    r.Inflate(-_BorderSize, -_BorderSize);
                    break;
            }

            return r;
        }

        protected Rectangle GetRectangleAbsolute(TrackerPosCoordinate pos)
        {
            // Shifts a handle by the frame's top-left so it can be drawn and hit-tested in the
            // parent's coordinates.
            Rectangle r = GetRectangle(pos);
            r.Location += new Size(Rect.Rectangle.Left, Rect.Rectangle.Top);
            return r;
        }

        private void DrawTracker(Graphics g, TrackerPosCoordinate pos, bool isTop)
        {
            // Handles on top are white with a black edge; otherwise the colours are swapped.
            Brush b = isTop ? Brushes.White : Brushes.Black;
            Pen p = isTop ? Pens.Black : Pens.White;
            Rectangle r = GetRectangleAbsolute(pos);
            g.FillRectangle(b, r.Left, r.Top, r.Width, r.Height);
            g.DrawRectangle(p, r);
        }

        /********************************************************/

        public override void Paint(PaintArgs e)
        {
            bool isTop = true;

            DrawOutlineFocusRect(e.Graphics, isTop);

            // Enum values carrying the TrackerCoordinate.a bit are skipped; only the remaining
            // positions get a handle.
            foreach (TrackerPosCoordinate pos in Enum.GetValues(typeof(TrackerPosCoordinate)))
            {
                if (((int)pos & (int)TrackerCoordinate.a) != (int)TrackerCoordinate.a)
                    DrawTracker(e.Graphics, pos, isTop);
            }
        }

        /********************************************************/
        private TrackerPosCoordinate GetPosCoordinat(Point point)
        {
            // Returns the first handle in enum order that contains the point. The rectangles are
            // frame-relative, so the point must be too. All means no handle was hit.
            foreach (TrackerPosCoordinate pos in Enum.GetValues(typeof(TrackerPosCoordinate)))
            {
                if (((int)pos & (int)TrackerCoordinate.a) != (int)TrackerCoordinate.a &&
                    XmlRectangle.Contains(GetRectangle(pos), point))
                    return pos;
            }

            return TrackerPosCoordinate.All;
        }

        protected override bool MsgCursor(SMsgCursor msgCursor)
        {
            TrackerPosCoordinate pos;

            // While dragging, the handle fixed at press time decides the cursor, so it stays the
            // same when the pointer leaves the handle.
            if (_IsMouseDown)
                pos = _CurrentPosCoordinat;
            else
                pos = GetPosCoordinat(msgCursor.RelativePoint);

            if (pos == TrackerPosCoordinate.TopLeft ||
                pos == TrackerPosCoordinate.BottomRight)
            {
                msgCursor.Cursor = Cursors.SizeNWSE;
            }
            else if (pos == TrackerPosCoordinate.TopMiddle ||
                     pos == TrackerPosCoordinate.BottomMiddle)
            {
                msgCursor.Cursor = Cursors.SizeNS;
            }
            else if (pos == TrackerPosCoordinate.TopRight ||
                     pos == TrackerPosCoordinate.LeftBottom)
            {
                msgCursor.Cursor = Cursors.SizeNESW;
            }
            else if (pos == TrackerPosCoordinate.MiddleRight ||
                     pos == TrackerPosCoordinate.LeftMiddle)
            {
                msgCursor.Cursor = Cursors.SizeWE;
            }
            else
            {
                msgCursor.Cursor = Cursors.SizeAll;
            }

            // Every branch assigns one of the standard cursors, so this reports true.
            return msgCursor.Cursor != null;
        }

        /// <summary>
        /// Resize
        /// </summary>
        /// <param name="msgMouse"></param>
        protected override void MsgMouseDown(SMsgMouse msgMouse)
        {
            // Only records the handle; the move tracker's repaint on press is not called.
            _CurrentPosCoordinat = GetPosCoordinat(msgMouse.RelativePoint);
        }

        /// <summary>
        /// Resize
        /// </summary>
        /// <param name="msgMouse"></param>
        /// <param name="diff_X"></param>
        /// <param name="diff_Y"></param>
        protected override void MsgMouseMove(SMsgMouse msgMouse, Int32 diff_X, Int32 diff_Y)
        {
            // The handle is read as TrackerCoordinate flags: x moves the left edge, y the top, w
            // the right and h the bottom, and a corner sets two of them.
            TrackerCoordinate tAll = (TrackerCoordinate)_CurrentPosCoordinat;
            int nx = Rect.Rectangle.Left;
            int ny = Rect.Rectangle.Top;
            Rectangle rectRange = RangeRect;

            // A press that hit no handle drags the whole selection like the move tracker.
            if (_CurrentPosCoordinat == TrackerPosCoordinate.All)
            {
                base.MsgMouseMove(msgMouse, diff_X, diff_Y);
                return;
            }

            // The minimum applies to the symbol, so the frame's minimum adds the border on both
            // sides. Example: a minimum of 20x10 with border 6 gives 32x22.
            Size minimumSymbolSize = RefSymbolMinimumSize;
            minimumSymbolSize.Width += _BorderSize << 1;
            minimumSymbolSize.Height += _BorderSize << 1;

            int nw = Rect.Rectangle.Width;
            int nh = Rect.Rectangle.Height;

            if ((tAll & TrackerCoordinate.x) != 0)
            {
                // When left motion would take the left edge past the range edge, it is cut back
                // to it.
                if (diff_X < 0 && nx + _BorderSize + diff_X < rectRange.Left)
                {
                    diff_X = rectRange.Left - (nx + _BorderSize);
                }

                // Moving the left edge changes the width by the opposite amount. A step that would
                // shrink the frame below the minimum is reduced by the shortfall. Example: width
                // 40, minimum 32, step +12 gives nw 28, so the step becomes 8 and nx advances by
                // 8.
                nw -= diff_X;

                if (nw < minimumSymbolSize.Width)
                {
                    diff_X -= minimumSymbolSize.Width - nw;
                }

                nx += diff_X;
            }

            if ((tAll & TrackerCoordinate.y) != 0)
            {
                // The top edge follows the same range cut and minimum rule as the left edge.
                if (diff_Y < 0 && ny + _BorderSize + diff_Y < rectRange.Top)
                {
                    diff_Y = rectRange.Top - (ny + _BorderSize);
                }

                nh -= diff_Y;

                if (nh < minimumSymbolSize.Height)
                {
                    diff_Y -= minimumSymbolSize.Height - nh;
                }

                ny += diff_Y;
            }

            if ((tAll & TrackerCoordinate.w) != 0)
            {
                // The right edge is cut so the symbol's right side (frame right minus border)
                // stays within range.Right.
                if (diff_X > 0 && Rect.Rectangle.Right - _BorderSize + diff_X > rectRange.Right)
                {
                    diff_X = rectRange.Right - (Rect.Rectangle.Right - _BorderSize);
                }

                // nw already includes any left-edge change; a step that would leave it under the
                // minimum is raised by the shortfall.
                nw += diff_X;

                if (nw < minimumSymbolSize.Width)
                {
                    diff_X += minimumSymbolSize.Width - nw;
                }

                // MovePoint follows the applied step, so the next delta is counted from where the
                // edge ended rather than from the press point.
                SSymbolManager.MovePoint.X += diff_X;
            }

            if ((tAll & TrackerCoordinate.h) != 0)
            {
                if (diff_Y > 0 && Rect.Rectangle.Bottom - _BorderSize + diff_Y > rectRange.Bottom)
                {
                    diff_Y = rectRange.Bottom - (Rect.Rectangle.Bottom - _BorderSize);
                }

                nh += diff_Y;

                if (nh < minimumSymbolSize.Height)
                {
                    diff_Y += minimumSymbolSize.Height - nh;
                }

                SSymbolManager.MovePoint.Y += diff_Y;
            }

            // Final floor that covers shortfalls still left in nw and nh after the step
            // corrections.
            if (nw < minimumSymbolSize.Width)
            { nw = minimumSymbolSize.Width; }
            if (nh < minimumSymbolSize.Height)
            { nh = minimumSymbolSize.Height; }

            Rectangle r = Rect.Rectangle;
            // The frame and the symbol differ by the border on every side, so the frame's position
            // and size differences apply to the symbol unchanged.
            RefSymbol.Offset(nx - r.Left, ny - r.Top, true);
            RefSymbol.Resize(nw - r.Width, nh - r.Height, true);

            Rectangle r2 = Rect.Rectangle;
            r2.Inflate(-_BorderSize, -_BorderSize);

            // The frame is rebuilt from the symbol's resulting rectangle rather than from nx, ny,
            // nw and nh, and both its old and new areas are invalidated.
            if (r2 != RefSymbol.GetRect)
            {
                Invalidate();

                Rect.Rectangle = RefSymbol.GetRect;
                Rect.Rectangle.Inflate(_BorderSize, _BorderSize);

                Invalidate();
            }
        }
    }
}
