/*
 * Manages the symbols of one panel. The first entry of its list is taken as the PanelSymbolGroup,
 * and the editable symbols live inside that group. Msg turns user commands into actions: zoom with
 * the mouse wheel, select and deselect, delete, change stacking order and align. Each editing
 * command collects single actions and combines them through MacroAction.CreateAction into one
 * action, which it hands back in the message. The delete command also removes hidden symbols whose
 * same-named counterpart in the other symbol group is selected. Messages it does not handle go to
 * SSymbolManager.
 */
namespace SymbolLib
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using SymbolLib.Actions;

    using BaseLib;

    /// <summary>
    /// VSynth - Panel Symbol Manager
    /// </summary>
    /// <exclude />
    public class PanelSymbolManager : SSymbolManager
    {
        /// <summary>
        /// The group is taken from list index 0. It is null if the list is empty or that entry is
        /// another type.
        /// </summary>
        [XmlIgnore]
        public PanelSymbolGroup PanelSymbolGroup
        {
            get
            {
                if (List.Count > 0)
                    return List[0] as PanelSymbolGroup;
                return null;
            }
        }

        [XmlIgnore]
        public SSymbolGroup Symbols
        {
            get
            {
                var r = PanelSymbolGroup;
                if (r != null)
                    return r.Symbols;
                return null;
            }
        }
        #region SSymbolManager overrides
        /// <summary>
        /// Hands the group's symbol list to the base manager, or null when there is no group.
        /// </summary>
        public override SSymbolList GetSymbols()
        {
            var s = Symbols;
            if (s != null)
                return s.List;
            return null;
        }
        #endregion

        #region PanelSymbolManager implements SSymbol
        /// <summary>
        /// For each selected symbol, adds the symbol's own delete action if it gives one, then a
        /// deselect and a delete, in that order.
        /// </summary>
        protected void CreateActionUserDelete(List<Action> listActions)
        {
            foreach (var curSymbol in Symbols.GetSelected())
            {
                var action = curSymbol.GetAction(SMsg.ACTION_USER_DELETE);
                if (action != null)
                    listActions.Add(action);
                listActions.Add(new ActionSelectSymbol(curSymbol, false, null));
                listActions.Add(new ActionDeleteSymbol(Symbols, curSymbol, null));
            }
        }

        public override int Msg(int msg, object param)
        {
            int retv = 0;

            switch (msg)
            {
                // // STANDARD
                case SMsg.MOUSE_WHEEL:
                    // Zooms only while Shift or Control is held. A plain wheel leaves the message
                    // to nobody and returns 0.
                    SMsgMouse CurMsgWheel = (SMsgMouse)param;
                    // nur mit Shift bzw. Control
                    if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift
                        && (Control.ModifierKeys & Keys.Control) != Keys.Control
                        )
                        break;
                    // The step is in proportion to the current zoom. For ScaleX 1.0 and a delta of
                    // 120 this gives 1.0 + 120*1.0/1200 = 1.1. The result is clamped to the range
                    // 0.2 to 4.2.
                    float inc = CurMsgWheel.PaintDevice.ScaleX + CurMsgWheel.Delta * CurMsgWheel.PaintDevice.ScaleX / 1200;
                    if (inc > 4.2)
                        inc = 4.2f;
                    else if (inc < 0.2)
                        inc = 0.2f;
                    CurMsgWheel.PaintDevice.ScaleXY = inc;
                    CurMsgWheel.PaintDevice.Control.Invalidate();
                    // After zooming, the control is redrawn and the scroll bars are refitted to
                    // the manager's bounds.
                    CurMsgWheel.PaintDevice.UpdateScroller(GetRect);
                    break;

                case SMsg.KEY_DOWN:
                    if (PanelSymbolGroup != null)
                        PanelSymbolGroup.Msg(msg, param);
                    break;

                // // SYMBOL MANAGER
                case SMsg.SELECT:
                    // Selecting the manager marks the whole panel group as selected. This and
                    // DESELECT assume the group exists.
                    PanelSymbolGroup.Selected = true;
                    break;
                case SMsg.DESELECT:
                    PanelSymbolGroup.Selected = false;
                    break;
                case SMsg.ACTION_USER:
                    SMsgActionUser CurMsgActionUser = (SMsgActionUser)param;
                    switch (CurMsgActionUser.Msg)
                    {
                        case SMsg.ACTION_USER_DELETE:
                            {
                                var listActions = new List<Action>();
                                CreateActionUserDelete(listActions);
                                // und dann auch die auf dem Bottom markierten löschen
                                foreach (SSymbol cs in Symbols.List)
                                {
                                    if (cs.Visible)
                                        continue;
                                    var cs1 = PanelSymbolGroup.OtherSymbolGroup.Symbols.GetNameSymbol(cs.Name);
                                    if (cs1 != null)
                                    {
                                        if (cs1.Selected)
                                        {
                                            listActions.Add(new ActionSelectSymbol(cs, false, null));
                                            listActions.Add(new ActionDeleteSymbol(Symbols, cs, null));
                                        }
                                    }

                                }
                                // All the collected steps become one macro action. It is handed
                                // back in the message instead of being run here.
                                CurMsgActionUser.Action = MacroAction.CreateAction(listActions);
                                break;
                            }
                        case SMsg.ACTION_USER_BRING_TO_BOTTOM:
                            {
                                var listActions = new List<Action>();
                                foreach (var curSymbol in Symbols.GetSelected())
                                {
                                    // Moves each selected symbol to index 0, the bottom of the
                                    // stacking order.
                                    listActions.Add(new ActionChangeIndexSymbol(curSymbol, curSymbol.Index, 0, null));
                                }
                                CurMsgActionUser.Action = MacroAction.CreateAction(listActions);
                                break;
                            }
                        case SMsg.ACTION_USER_BRING_TO_TOP:
                            {
                                // The top index is the last position in the full symbol list,
                                // whatever the size of the selection.
                                int newIndex = Symbols.List.Count - 1;
                                var listActions = new List<Action>();
                                foreach (var curSymbol in Symbols.GetSelected())
                                {
                                    listActions.Add(new ActionChangeIndexSymbol(curSymbol, curSymbol.Index, newIndex, null));
                                }
                                CurMsgActionUser.Action = MacroAction.CreateAction(listActions);
                                break;
                            }
                        case SMsg.ACTION_USER_ALIGN_LEFT:
                        case SMsg.ACTION_USER_ALIGN_RIGHT:
                        case SMsg.ACTION_USER_ALIGN_TOP:
                        case SMsg.ACTION_USER_ALIGN_BOTTOM:
                            {
                                var sl = Symbols.GetSelected();
                                // The bounding rectangle of all selected symbols is the target
                                // edge. For a selection whose left edge is 10, a symbol at left 40
                                // gets incX = 10 - 40 = -30.
                                var rectSelectedSymbols = sl.GetRect;
                                var listActions = new List<Action>();
                                foreach (var curSymbol in sl)
                                {
                                    var rectCurrentSymbol = curSymbol.GetRect;
                                    int incX = 0;
                                    int incY = 0;
                                    switch (CurMsgActionUser.Msg)
                                    {
                                        case SMsg.ACTION_USER_ALIGN_LEFT:
                                            incX = rectSelectedSymbols.Left - rectCurrentSymbol.Left;
                                            break;
                                        case SMsg.ACTION_USER_ALIGN_RIGHT:
                                            incX = rectSelectedSymbols.Right - rectCurrentSymbol.Right;
                                            break;
                                        case SMsg.ACTION_USER_ALIGN_TOP:
                                            incY = rectSelectedSymbols.Top - rectCurrentSymbol.Top;
                                            break;
                                        case SMsg.ACTION_USER_ALIGN_BOTTOM:
                                            incY = rectSelectedSymbols.Bottom - rectCurrentSymbol.Bottom;
                                            break;
                                    }
                                    // Symbols already on the target edge get no action.
                                    if (incX != 0 || incY != 0)
                                    {
                                        var sstList = PanelSymbolGroup.Tracker.List;
                                        // A symbol that has a tracker is moved through the
                                        // tracker, so that the tracker and the symbol stay
                                        // together. Other symbols are moved directly.
                                        var sst = sstList.Find(t => ((SSymbolTracker)t).RefSymbol == curSymbol) as SSymbolTracker;
                                        // ist der Symbol ein MoveResize-Symbol, dann ein Action-Command
                                        // ändern zum Symbol
                                        if (sst != null)
                                        {
                                            listActions.Add(
                                                new ActionMoveResizeTrackerSymbol(PanelSymbolGroup.Tracker,
                                                curSymbol, incX, incY, 0, 0, null));
                                        }
                                        else
                                        {
                                            listActions.Add(new ActionMoveSymbol(curSymbol, incX, incY, null));
                                        }

                                    }
                                }
                                CurMsgActionUser.Action = MacroAction.CreateAction(listActions);
                                break;
                            }
                    }
                    break;
                default:
                    retv = base.Msg(msg, param);
                    break;
            }

            return retv;
        }
        #endregion
    }
}
