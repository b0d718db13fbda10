/*
 * Wraps a referenced symbol in a selection frame and turns mouse messages into drag gestures and
 * undo records. The tracker's rectangle starts as the referenced symbol's rectangle, and trackers
 * share a parent group whose members SelectedSymbols reads. A left mouse down stores the pointer
 * and the symbol's starting rectangle in SSymbolManager's static MovePoint and StartMoveRect and
 * raises a shared drag flag. Mouse moves pass the pointer delta to the virtual MsgMouseMove hook,
 * and mouse up compares the symbol's rectangle with the stored start and records the change with
 * the action manager. Subclasses supply the cursor, press and move behaviour through the virtual
 * hooks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib;
using System.Collections.Generic;
using System.Xml.Serialization;
using XmlClasses;

namespace SymbolLib
{
    public class SSymbolTracker : SSymbolRect
    {
        /// <summary>
        /// Default frame thickness in pixels; subclasses change the per-instance _BorderSize
        /// instead.
        /// </summary>
        protected const int cBorderSize = 6;
        [XmlIgnore]
        public SSymbol RefSymbol = null;
        /// <summary>
        /// Static, so one drag flag is shared by every tracker instance: it is set on a left press
        /// and cleared on mouse up.
        /// </summary>
        protected static bool _IsMouseDown = false;
        [XmlIgnore]
        public ISymbolTrackerWrapper _SymbolTrackerWrapper;

        /// <summary>
        /// Client rectangle of the referenced symbol's parent, the area that moves and resizes are
        /// clamped to; RefSymbol and its Parent must be set.
        /// </summary>
        [XmlIgnore]
        public Rectangle RangeRect
        {
            get
            {
                return ((SSymbol)RefSymbol.Parent).ClientRect;
            }
        }

        /// <summary>
        /// Selection changes go through the wrapper when one is attached; otherwise the symbol's
        /// Selected flag is set directly.
        /// </summary>
        protected void SelectedSymbol(SSymbol symbol, bool select)
        {
            if (_SymbolTrackerWrapper != null)
            {
                _SymbolTrackerWrapper.SelectedSymbol(symbol, select);
            }
            else
            {
                symbol.Selected = select;
            }
        }

        protected int _BorderSize = cBorderSize;

        public SSymbolTracker()
        {
            // nicht SSymbolRect !
            Create(false);
        }


        /// <summary>
        /// Runs the parameterless constructor first, then sizes the tracker to exactly the
        /// referenced symbol's rectangle; subclasses inflate it afterwards.
        /// </summary>
        public SSymbolTracker(SSymbol refSymbol) : this()
        {
            RefSymbol = refSymbol;
            // nicht SSymbolRect !
            Rect.Rectangle = RefSymbol.GetRect;
        }

        /// <summary>
        /// Each member of the parent's list is cast to SSymbolTracker, so the group must hold only
        /// trackers; the result lists their referenced symbols in list order.
        /// </summary>
        protected SSymbolList SelectedSymbols()
        {
            SSymbolList symbols = new SSymbolList();

            foreach (SSymbolTracker tracker in (List<SSymbol>)Parent.List)
                symbols.Add(tracker.RefSymbol);

            return symbols;
        }

        /*********************************************************************************/
        protected void DrawOutlineFocusRect(Graphics g, bool isTop)
        {
            // Draws nested focus rectangles inside the frame. Example: border 6 on a frame
            // (0,0,100,50) gives (3,3,94,44), then (2,2,96,46), then (4,4,92,42), and with isTop
            // also (1,1,98,48).
            Rectangle focusRect = GetRect;
            // Unary minus binds before the shift, so the inset is (-border)>>1, which rounds
            // toward negative infinity: a border of 7 insets by 4.
            focusRect.Inflate(-_BorderSize >> 1, -_BorderSize >> 1);
            ControlPaint.DrawFocusRectangle(g, focusRect, Color.White, Color.Black);

            focusRect.Inflate(1, 1);
            ControlPaint.DrawFocusRectangle(g, focusRect, Color.White, Color.Black);

            focusRect.Inflate(-2, -2);
            ControlPaint.DrawFocusRectangle(g, focusRect, Color.White, Color.Black);

            if (isTop)
            {
                focusRect.Inflate(3, 3);
                ControlPaint.DrawFocusRectangle(g, focusRect, Color.White, Color.Black);
            }
        }
        /*******************************************************************************
         * Maus Messages
         */
        protected virtual bool MsgCursor(SMsgCursor msgCursor)
        {
            // The default cursor is the four-way move cursor; true reports that a cursor was set.
            msgCursor.Cursor = Cursors.SizeAll;
            return true;
        }

        /// <summary>
        /// Empty hooks, so a plain tracker selects on press but moves nothing.
        /// </summary>
        protected virtual void MsgMouseDown(SMsgMouse msgMouse) { }

        protected virtual void MsgMouseMove(SMsgMouse msgMouse, int diff_X, int diff_Y)
        { }
        /*********************************************************************************/

        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsg.MOUSE_DBL_CLICK:
                    {
                        result = base.Msg(msg, param);
                        // After default handling, the double click is forwarded to the referenced
                        // symbol inside a TRACKER_MSG, with this tracker as the sender.
                        RefSymbol.Msg(SMsg.TRACKER_MSG, new SMsgSymbol(this, msg, param));
                        break;
                    }

                case SMsg.CURSOR:
                    {
                        result = base.Msg(msg, param);
                        // The base result is overwritten by the hook's answer: 1 when a cursor was
                        // set.
                        result = this.MsgCursor((SMsgCursor)param) ? 1 : 0;
                        break;
                    }

                // Mouse
                case SMsg.MOUSE_DOWN:
                    {
                        result = base.Msg(msg, param);
                        SMsgMouse msgMouse = (SMsgMouse)param;

                        // A shift press on a message that carries no symbol deselects this
                        // tracker's symbol and starts no drag.
                        if ((Control.ModifierKeys & Keys.Shift) != 0 && msgMouse.Symbol == null)
                        {
                            SelectedSymbol(RefSymbol, false);
                        }
                        else
                        {
                            // A press without shift that carries a symbol deselects every other
                            // referenced symbol in the group, keeping only this one; with shift
                            // the selection stays.
                            if ((Control.ModifierKeys & Keys.Shift) == 0 && msgMouse.Symbol != null)
                            {
                                foreach (SSymbol symbol in SelectedSymbols())
                                {
                                    if (symbol != RefSymbol)
                                        SelectedSymbol(symbol, false);
                                }
                            }

                            // Only the left button starts a drag. The start pointer and rectangle
                            // go into the static fields that the move and up handlers read, and
                            // the subclass hook runs before the flag is raised.
                            if (msgMouse.Button == MouseButtons.Left)
                            {
                                SSymbolManager.MovePoint = msgMouse.RelativePoint;
                                SSymbolManager.StartMoveRect = RefSymbol.GetRect;
                                MsgMouseDown(msgMouse);
                                _IsMouseDown = true;
                            }
                        }
                        break;
                    }

                case SMsg.MOUSE_MOVE:
                    {
                        result = base.Msg(msg, param);

                        if (_IsMouseDown && SymbolManager != null)
                        {
                            SMsgMouse msgMouse = (SMsgMouse)param;

                            // The delta is measured from MovePoint as currently stored; the resize
                            // tracker advances it during a drag. A zero delta skips the hook, but
                            // the scroller still updates.
                            int diff_X = msgMouse.RelativePoint.X - SSymbolManager.MovePoint.X;
                            int diff_Y = msgMouse.RelativePoint.Y - SSymbolManager.MovePoint.Y;

                            if (diff_X != 0 || diff_Y != 0)
                            {
                                MsgMouseMove(msgMouse, diff_X, diff_Y);
                            }

                            SymbolManager.UpdateScroller();
                        }
                        break;
                    }

                case SMsg.MOUSE_UP:
                    {
                        result = base.Msg(msg, param);

                        if (_IsMouseDown && SymbolManager != null)
                        {
                            // Clearing the shared flag ends the drag for all trackers, so later
                            // moves are ignored until the next left press.
                            _IsMouseDown = false;
                            Invalidate();

                            // The net change is taken over the whole drag. Example: start
                            // (10,10,40,20) and end (10,10,60,20) give diffW 20; end (15,12,40,20)
                            // gives diffX 5 and diffY 2 with no size change.
                            Rectangle endRect = RefSymbol.GetRect;
                            int diffX = endRect.Left - SSymbolManager.StartMoveRect.Left;
                            int diffY = endRect.Top - SSymbolManager.StartMoveRect.Top;
                            int diffW = endRect.Width - SSymbolManager.StartMoveRect.Width;
                            int diffH = endRect.Height - SSymbolManager.StartMoveRect.Height;

                            // A size change is recorded for this symbol alone. A pure move is
                            // recorded as one macro holding an action per tracker in the group,
                            // matching how the move tracker shifts the whole selection. No change
                            // records nothing.
                            if (diffW != 0 || diffH != 0)
                            {
                                SymbolManager.ActionManager.Add(new ActionMoveResizeTrackerSymbol(Parent, RefSymbol, diffX, diffY, diffW, diffH, null));
                            }
                            else if (diffX != 0 || diffY != 0)
                            {
                                List<BaseLib.Action> actions = new List<BaseLib.Action>();

                                foreach (SSymbolTracker tracker in (List<SSymbol>)Parent.List)
                                {
                                    actions.Add(new ActionMoveResizeTrackerSymbol(Parent, tracker.RefSymbol, diffX, diffY, diffW, diffH, null));
                                }

                                SymbolManager.ActionManager.Add(MacroAction.CreateAction(actions));
                            }
                        }
                        break;
                    }

                default:
                    {
                        result = base.Msg(msg, param);
                        break;
                    }
            }

            return result;
        }

    }
}
