/*
 * Adds the input side of a connection: an input node has at most one line, found by searching the
 * panel's connection group for the owning module's name and this node's name. Msg places the
 * line's End at the node's left edge and writes that name pair into the line. Connecting through
 * ACTION_USER deletes any existing line before inserting the new one. The mono/stereo rule in
 * ValidConnection and Script_GetValue lets a stereo output feed only a stereo input.
 * ActionAddFader builds a fader module and connects it to this input as one undoable macro.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BaseLib;
using SymbolLib.Actions;
using Action = BaseLib.Action;

namespace SymbolLib
{
    public abstract class StructInput : StructInOutput
    {
        public StructInput()
        {
        }

        // check for audio correctness of connection with another function block's output
        public bool ValidConnection
        {
            get
            {
                StructConnection tConnection = GetConnection();
                if (tConnection != null)
                {
                    StructOutput tStructOutput = tConnection.StructOutput;
                    // Invalid only when a stereo output feeds a mono input. A mono output may feed
                    // either kind, and an unconnected input counts as valid.
                    return tStructOutput.Mono || !Mono;
                }
                return true;
            }
        }

        public bool GetSetConnectionState()
        {
            bool tValidConnection = ValidConnection;
            // Only ever raises ERROR; a valid result leaves the current state as it is, so
            // resetting it is up to other code.
            if (!tValidConnection)
            {
                SetState(StructInOutSymbol.States.ERROR);
            }
            return tValidConnection;
        }

        public StructConnection GetConnection()
        {
            SSymbolGroup tSSymbolGroup = ConnectionGroup;
            if (tSSymbolGroup != null)
            {
                StructInOutSymbol tStructInOutSymbol = StructInOutSymbol;
                // Find returns the first match, which holds with the one-line rule that
                // ACTION_USER enforces. The cast assumes every member of the connection group is a
                // StructConnection.
                SSymbol tConnection = tSSymbolGroup.List.Find(delegate(SSymbol s)
                {
                    StructConnection tStructConnectionRef = (StructConnection)s;
                    return tStructConnectionRef.InputSymbol == tStructInOutSymbol.Name && tStructConnectionRef.InputId == Name;
                });
                return tConnection as StructConnection;
            }
            return null;
        }


        // voeg een fader toe en verbind die met deze input node
        protected void ActionAddFader(StructInOutSymbol symbolFader)
        {
            MacroAction tMacroAction = new MacroAction();
            StructSymbolGroup tPanel = StructInOutSymbol.ParentStructSymbolGroup;
            StructOutput tStructOutput = symbolFader.DefaultOutput;
            tPanel.Selected = false;

            // determine unique name for fader
            List<SSymbolList> tSymbolLists = new List<SSymbolList>();
            tSymbolLists.Add(tPanel.Symbols.List);
            tSymbolLists.Add(tPanel.OtherSymbolGroup.Symbols.List);
            // The name must be unique across both the panel and the other symbol group, because
            // the output display created below takes the same name.
            symbolFader.Name = SSymbolList.CreateUniqueName(tSymbolLists);

            symbolFader.TitleBar.Text = GetLongText();

            // position symbol fader left from this object
            symbolFader.MoveTo(Location.X - tStructOutput.GetRect.Right - 20, Location.Y - tStructOutput.GetRect.Top, false);
            Rectangle tRect = tPanel.Symbols.ClientRect;
            int tOffsetX = 0;
            int tOffsetY = 0;
            // Pushes the fader back inside the panel's client area. With X = -15 and Left 0 it
            // shifts right by 15; a fader past the right or bottom edge is not moved.
            if (symbolFader.Location.X < tRect.Left) { tOffsetX = tRect.Left - symbolFader.Location.X; }
            if (symbolFader.Location.Y < tRect.Top) { tOffsetY = tRect.Top - symbolFader.Location.Y; }
            symbolFader.Offset(tOffsetX, tOffsetY, false);
            // Each step is run with Do() as it is added, so the whole macro is registered at the
            // end without being run again.
            tMacroAction.Add(new ActionInsertSymbol(tPanel.Symbols, symbolFader)).Do();

            // select symbol
            tMacroAction.Add(new ActionSelectSymbol(symbolFader, true)).Do();

            // automatically create output display
            SMsgType<SSymbol> tMsgResponceOutputDisplay = new SMsgType<SSymbol>();
            symbolFader.Msg((int)SMsgVSynth.CREATE_OTHER_SYMBOL, tMsgResponceOutputDisplay);
            if (tMsgResponceOutputDisplay.Value != null)
            {
                tMsgResponceOutputDisplay.Value.Name = symbolFader.Name;
                tRect = tPanel.OtherSymbolGroup.Symbols.ClientRect;
                tMsgResponceOutputDisplay.Value.MoveTo(tRect.Left + 20, tRect.Top + 20, false);
                tMacroAction.Add(new ActionInsertSymbol(tPanel.OtherSymbolGroup.Symbols, tMsgResponceOutputDisplay.Value)).Do();
                // select symbol
                tMacroAction.Add(new ActionSelectSymbol(tMsgResponceOutputDisplay.Value, true)).Do();
                SMsgVSynth.ConnectPanelStructSymbols(tMsgResponceOutputDisplay.Value, symbolFader);
            }

            // create new connection
            StructConnection tConnection = CreateConnection();
            SetConnectionReference(tConnection);
            SetConnectionPoint(tConnection);
            tStructOutput.SetConnectionPoint(tConnection);
            tStructOutput.SetConnectionReference(tConnection);
            tMacroAction.Add(new ActionInsertSymbol(tPanel.Connections, tConnection)).Do();

            // initializeer de structinoutsymolen opnieuw
            tPanel.SoundModule.Locked = false;
            tMacroAction.Add(tPanel.SoundModule.UpdateStartStopAction()).Do();
            SymbolManager.ActionManager.Add(tMacroAction);
        }

        public override string Script_GetValue()
        {
            StructConnection tConnection = GetConnection();
            if (tConnection != null)
            {
                StructOutput tStructOutput = tConnection.StructOutput;
                // The same rule as ValidConnection. An invalid or missing connection gives an
                // empty string rather than the output's value.
                if (tStructOutput.Mono || !Mono)
                {
                    return tConnection.StructOutputSymbol.Script_GetValue(tConnection.StructOutput);
                }
            }
            return string.Empty;
        }

        public override void Paint(PaintArgs e)
        {
            base.Paint(e);
            using (Pen pen = new Pen(this.DefaultColor))
            {
                e.Graphics.DrawRectangle(pen, this.Rect.Rectangle);
                using (Brush brush = new SolidBrush(Color.Black))
                {
                    // The text area starts 5 px in from the left, past the 4 px stub drawn at that
                    // edge.
                    RectangleF textRect = RectangleF.FromLTRB(this.Rect.Rectangle.Left + 5, this.Rect.Rectangle.Top, this.Rect.Rectangle.Right, this.Rect.Rectangle.Bottom - 1);
                    StringFormat tStringFormat = new StringFormat();
                    tStringFormat.Alignment = StringAlignment.Center;
                    e.Graphics.DrawString(GetShortText(), DefaultFont, brush, textRect, tStringFormat);
                }
                List<StructConnection> tStructConnection = GetConnections();
                int tY = this.Rect.Rectangle.Top + (this.Rect.Rectangle.Height >> 1);
                // The stub is 3 px tall for mono and 9 px tall for stereo, centred on tY. It is
                // drawn as an open bracket when unconnected and filled when connected.
                if (Mono)
                {
                    if (tStructConnection == null)
                    {
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Left, tY - 1, this.Rect.Rectangle.Left + 4, tY - 1);
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Left + 4, tY - 1, this.Rect.Rectangle.Left + 4, tY + 1);
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Left, tY + 1, this.Rect.Rectangle.Left + 4, tY + 1);
                    }
                    else { using (Brush brush = new SolidBrush(this.DefaultColor)) { e.Graphics.FillRectangle(brush, this.Rect.Rectangle.Left, tY - 1, (4), 3); } }
                }
                else
                {
                    if (tStructConnection == null)
                    {
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Left, tY - 4, this.Rect.Rectangle.Left + 4, tY - 4);
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Left + 4, tY - 4, this.Rect.Rectangle.Left + 4, tY + 4);
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Left, tY + 4, this.Rect.Rectangle.Left + 4, tY + 4);
                    }
                    else { using (Brush brush = new SolidBrush(this.DefaultColor)) { e.Graphics.FillRectangle(brush, this.Rect.Rectangle.Left, tY - 4, (4), 8); } }
                }
            }
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            StructConnection tConnection;
            switch (msg)
            {
                case (int)SMsgVSynth.INOUTPUT_SET_CONNECTION_POINT:
                    // get connection point on my point
                    tConnection = (StructConnection)param;
                    // The line ends 1 px left of the box at its vertical middle. With Left 40, Top
                    // 10 and Height 12 this gives End (39, 16).
                    tConnection.End.X = Rect.Rectangle.Left - 1;
                    tConnection.End.Y = Rect.Rectangle.Top + (Rect.Rectangle.Height >> 1);
                    break;
                case (int)SMsgVSynth.INOUTPUT_SET_CONNECTION_REFERENCE:
                    tConnection = (StructConnection)param;
                    // Writes the same name pair that GetConnection searches on, so a line becomes
                    // this input's connection once it is in the group.
                    tConnection.InputSymbol = StructInOutSymbol.Name;
                    tConnection.InputId = Name;
                    break;
                case (int)SMsgVSynth.INOUTPUT_GET_CONNECTIONS:
                    SMsgTypeList<StructConnection> tConnections = (SMsgTypeList<StructConnection>)param;
                    tConnection = GetConnection();
                    if (tConnection != null) { tConnections.Add(tConnection); }
                    break;
                case (int)SMsg.ACTION_USER:
                    SMsgActionUser tMsgActionUser = (SMsgActionUser)param;
                    if (tMsgActionUser.Msg == (int)SMsgVSynth.USER_INOUTPUT_CONNECT)
                    {
                        List<Action> tActions = new List<Action>();
                        // remove old connection, because only 1 input node is allowed to have a connection
                        List<StructConnection> tConnectionList = GetConnections();
                        if (tConnectionList != null && tConnectionList.Count > 0)
                        {
                            // Only the first existing line is deleted, before the insert, which
                            // keeps the limit of one line per input.
                            tActions.Add(new ActionDeleteSymbol(tConnectionList[0].Parent, tConnectionList[0]));
                        }

                        tActions.Add(new ActionInsertSymbol(ConnectionGroup, tMsgActionUser.Param as SSymbol));
                        tMsgActionUser.Action = MacroAction.CreateAction(tActions);
                    }
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
