/*
 * Implements the connection nodes on a module symbol. Each node is drawn as a small box and is the
 * point where a user drags a line to another node. Nearly every operation is sent through Msg as a
 * message code, so subclasses change behaviour by handling or swallowing codes rather than by
 * overriding methods. A left mouse down starts a drag by storing a temporary line in the static
 * _Connection, which all nodes share. Mouse move and cursor messages use hit tests to find the
 * node under the pointer, and mouse up turns the result into an undoable action that connects,
 * disconnects or does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseLib;
using SymbolLib.Actions;
using Action = BaseLib.Action;

namespace SymbolLib
{
    public abstract class StructInOutput : SSymbolRect
    {
        /// <summary>
        /// Applied only when Create runs without a stream; a symbol created from a stream keeps
        /// whatever size base.Create gave it.
        /// </summary>
        public const int DefaultWidth = 21;                                 // Default width of the input node box
        public const int DefaultHeight = 12;                                // Default height of the input node box
        protected static Font DefaultFont = new Font("Microsoft Sans Serif", 8.5F, GraphicsUnit.Pixel); // Default font of the input node box
        protected Color DefaultColor;                                       // Default color of the input node box
        public string Text;                                                 // Text of the input node box that is shown on the IONodebox
        protected bool _Mono;                                               // Wether the connecting node should output mono or stereo
        /// <summary>
        /// Static, so it is shared by every node and at most one drag can be in progress. It is
        /// non-null only between MOUSE_DOWN and MOUSE_UP, and FindExistConnection and
        /// GetConnectionState dereference it without checking.
        /// </summary>
        private static StructConnection _Connection = null;                 // Line that is currenlty drawn from one to another node

        /// <summary>
        /// Result of testing a drop point. EMPTY means a compatible node with no matching line,
        /// EXIST means a compatible node already joined by an equal line, INVALID means a node that
        /// refuses the pairing, and NOTHING means no other node is under the point.
        /// </summary>
        protected enum EConnectionState
        {
            EMPTY,
            EXIST,
            INVALID,
            NOTHING
        }

        public abstract string Script_GetValue();

        // geef waarde van het signaal een omzetting in text van bijv. Amplitude[A] naar A
        protected string GetShortText()
        {
            // Example: "Amplitude[A]" has '[' at index 9 and ']' at index 11, so Substring(10, 1)
            // gives "A". If there is no '[', or no ']' after it, the whole Text is returned.
            int tL = Text.IndexOf("[");
            if (tL != -1)
            {
                int tR = Text.IndexOf("]", tL + 1);
                if (tR != -1)
                {
                    return Text.Substring(tL + 1, tR - tL - 1);
                }
            }
            return Text;
        }

        public string GetLongText()
        {
            // Example: "Amplitude[A]" gives Remove(9, 3), which is "Amplitude". Only the first
            // bracketed part is removed, and text without a complete pair is returned unchanged.
            int tL = Text.IndexOf("[");
            if (tL != -1)
            {
                int tR = Text.IndexOf("]", tL + 1);
                if (tR != -1)
                {
                    return Text.Remove(tL, tR - tL + 1);
                }
            }
            return Text;
        }

        public bool Mono
        {
            get { return _Mono; }
            // The setter never writes _Mono itself. It sends MONO_STEREO, and the
            // Msg handler stores the value, so a subclass that swallows that message keeps the old
            // value.
            set
            {
                if (value != _Mono) { Msg((int)SMsgVSynth.MONO_STEREO, value); }
            }
        }

        // to get panel structsymbol of node
        [System.Xml.Serialization.XmlIgnore]
        public StructInOutSymbol StructInOutSymbol
        {
            get
            {
                // The owning module is the grandparent of the node. The result is null if either
                // link is missing or the grandparent is some other kind of symbol.
                return Parent == null ? null : Parent.Parent as StructInOutSymbol;
            }
        }

        // to get connection from panel
        [System.Xml.Serialization.XmlIgnore]
        public SSymbolGroup ConnectionGroup
        {
            get
            {
                // Walks node, module, panel, then the panel's connection group, and returns null
                // as soon as any link is missing. GetConnection in StructInput and the connect
                // action depend on this group.
                StructInOutSymbol tStructInOutSymbol = StructInOutSymbol;
                StructSymbolGroup tPanel = tStructInOutSymbol == null ? null : tStructInOutSymbol.ParentStructSymbolGroup;
                return tPanel == null ? null : tPanel.Connections;
            }
        }

        public StructInOutput()
        {
            // Msg is virtual, so this reaches the subclass handler before the subclass constructor
            // body has run. The subclasses answer UPDATE_COLORS by setting DefaultColor, which is
            // how each node type gets its colour.
            UpdateColors();
        }

        public void SetDefaultColor(Color color)
        {
            DefaultColor = color;
        }

        public void UpdateColors()
        {
            Msg((int)SMsgVSynth.UPDATE_COLORS, null);
        }

        public void SetState(StructInOutSymbol.States state)
        {
            // INACTIVE clears the background and ACTIVE uses the module's status colour. Every
            // other state, such as ERROR set by StructInput, gets the salmon warning colour.
            switch (state)
            {
                case StructInOutSymbol.States.INACTIVE:
                    PropBackColor = Color.Empty;
                    break;
                case StructInOutSymbol.States.ACTIVE:
                    PropBackColor = StructInOutSymbol.StatusActiveColor;
                    break;
                default:
                    PropBackColor = Color.LightSalmon;
                    break;
            }
        }

        public bool AcceptInOutput(StructInOutput otherInOuptut)
        {
            // The type-specific subclasses return nonzero only when the other node is their
            // matching type and the owning module also accepts the pairing. Any node that does not
            // handle the message falls back to base.Msg.
            return Msg((int)SMsgVSynth.INOUTPUT_ACCEPT_TYPE, otherInOuptut) != 0;
        }

        public void SetConnectionPoint(StructConnection structConnection)
        {
            Msg((int)SMsgVSynth.INOUTPUT_SET_CONNECTION_POINT, structConnection);
        }

        public void SetConnectionReference(StructConnection structConnection)
        {
            Msg((int)SMsgVSynth.INOUTPUT_SET_CONNECTION_REFERENCE, structConnection);
        }

        public List<StructConnection> GetConnections()
        {
            // The node's INOUTPUT_GET_CONNECTIONS handler fills the list. Callers in these files
            // treat a null List as "no connections", and that check decides which menu items and
            // double-click actions are offered.
            SMsgTypeList<StructConnection> tConnections = new SMsgTypeList<StructConnection>();
            Msg((int)SMsgVSynth.INOUTPUT_GET_CONNECTIONS, tConnections);
            return tConnections.List;
        }

        // StructConnection zoektalgoritme / Equals
        private StructConnection FindExistConnection()
        {
            // Returns the first stored connection of this node that equals the line being dragged,
            // or null.
            List<StructConnection> tConnections = GetConnections();
            if (tConnections != null)
            {
                foreach (StructConnection tConnection in tConnections)
                {
                    if (_Connection.Equals(tConnection)) { return tConnection; }
                }
            }
            return null;
        }

        protected EConnectionState GetConnectionState(Point absolutePoint, out StructInOutput otherInOutput)
        {
            // NOTHING is kept when the hit test finds no node, or finds this same node, so
            // dropping a line back on its own start does nothing.
            EConnectionState tState = EConnectionState.NOTHING;
            // haal connectie uit zicht want de reeds geconnecteerde connectie kan een EXIST opleveren wat niet klopt als een reeds geconnecteerde input een tweede connectie maakt
            _Connection.Visible = false;
            // The hit result is returned through otherInOutput even when the state is INVALID.
            // MOUSE_MOVE uses it regardless of the state.
            otherInOutput = SymbolManager.HitTest(absolutePoint) as StructInOutput;
            if (otherInOutput != null && otherInOutput != this)
            {
                if (AcceptInOutput(otherInOutput))
                {
                    // The acceptance test comes before the search for an existing line, so a
                    // refused node never reports EXIST.
                    tState = FindExistConnection() == null ? EConnectionState.EMPTY : EConnectionState.EXIST;
                }
                else { tState = EConnectionState.INVALID; }
            }
            _Connection.Visible = true;
            return tState;
        }

        // create from structsound. behoort bij im/output structsymbol
        protected StructConnection CreateConnection()
        {
            SMsgType<SSymbol> tMsgConnection = new SMsgType<SSymbol>();
            Msg((int)SMsgVSynth.INOUTPUT_CREATE_CONNECTION, tMsgConnection);
            // The line comes from the INOUTPUT_CREATE_CONNECTION handler below, already created
            // and coloured with this node's DefaultColor. A subclass that swallows the message
            // makes this return null.
            return tMsgConnection.Value as StructConnection;
        }

        public Action RemoveConnections()
        {
            // Stays null when there are no connections, so MacroAction.CreateAction receives null
            // in that case. ActionRemoveConnections checks the result for null before using it.
            List<Action> tActions = null;
            List<StructConnection> tConnections = GetConnections();
            if (tConnections != null)
            {
                tActions = new List<Action>();
                foreach (StructConnection tConnection in tConnections)
                {
                    // Each connection is deleted from its own parent group, so undo can restore it
                    // to the same group.
                    tActions.Add(new ActionDeleteSymbol(tConnection.Parent, tConnection));
                }
            }
            return MacroAction.CreateAction(tActions);
        }

        private void ActionRemoveConnections()
        {
            Action tAction = RemoveConnections();
            if (tAction != null)
            {
                // The start/stop update of the owning sound module is bundled into the same macro,
                // so one undo restores both the lines and the module state.
                SymbolManager.ActionManager.Add(MacroAction.CreateAction(tAction, StructInOutSymbol.SoundModule.UpdateStartStopAction())).Do();
            }
        }

        private void OnRemoveConnections(object sender, EventArgs e)
        {
            ActionRemoveConnections();
        }

        // create a inoutput
        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                // Setting both dimensions here keeps every new node the same size, so the
                // connection-point calculations in subclasses see a fixed rectangle.
                Rect.Rectangle.Width = DefaultWidth;
                Rect.Rectangle.Height = DefaultHeight;
            }
        }

        protected void MoveResizeForConnections()
        {
            List<StructConnection> tConnections = GetConnections();
            if (tConnections != null)
            {
                // Each line is invalidated before and after its endpoint moves, so both its old
                // and its new position are repainted.
                foreach (StructConnection tConnection in tConnections)
                {
                    tConnection.Invalidate();
                    SetConnectionPoint(tConnection);
                    tConnection.Invalidate();
                }
            }
        }

        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case (int)SMsgVSynth.MODULES_SET_INACTIVE:
                    SetState(StructInOutSymbol.States.INACTIVE);
                    Invalidate();
                    break;
                case (int)SMsgVSynth.MONO_STEREO:
                    _Mono = (bool)param;
                    break;
                case (int)SMsg.MOVETO:
                case (int)SMsg.RESIZE:
                    // base.Msg runs first so the rectangle has already moved or resized when the
                    // attached line ends are recalculated from it.
                    base.Msg(msg, param); MoveResizeForConnections();
                    break;
                case (int)SMsgVSynth.INOUTPUT_CREATE_CONNECTION:
                    SMsgType<SSymbol> tMsgConnection = (SMsgType<SSymbol>)param;
                    StructConnection tConnection = new StructConnection();
                    tConnection.Create(false);
                    tConnection.PropLineColor = DefaultColor;
                    tMsgConnection.Value = tConnection;
                    break;
                case (int)SMsg.GET_MENUITEMS:
                    // A single "Remove Connection(s)" entry is offered only while at least one
                    // connection exists.
                    SMsgTypeList<ToolStripItem> tMenuItems = (SMsgTypeList<ToolStripItem>)param;
                    if (GetConnections() != null)
                    {
                        ToolStripMenuItem tRemoveMenuItem = new ToolStripMenuItem();
                        tRemoveMenuItem.Click += new EventHandler(OnRemoveConnections);
                        tRemoveMenuItem.Text = "Remove Connection(s)";
                        tRemoveMenuItem.Image = VSynth.Properties.Resources.cutImage;
                        tMenuItems.Add(tRemoveMenuItem);
                    }
                    break;
                case (int)SMsg.MOUSE_DBL_CLICK:
                    if (GetConnections() != null) { ActionRemoveConnections(); }
                    break;
                // maken van een nieuwe connectie/lijn
                case (int)SMsg.MOUSE_DOWN:
                    SMsgMouse tMouse = (SMsgMouse)param;
                    if (tMouse.Button == MouseButtons.Left)
                    {
                        // The temporary line is added to the module's parent so it is drawn during
                        // the drag. MOUSE_UP removes it again, and any lasting insert goes through
                        // the action system instead.
                        _Connection = CreateConnection();
                        StructInOutSymbol.Parent.AddSymbol(_Connection);
                        SetConnectionReference(_Connection);
                        SetConnectionPoint(_Connection);
                        // Collapses the line to zero length until the first MOUSE_MOVE places its
                        // loose end.
                        _Connection.End = _Connection.Start;
                        Invalidate();
                    }
                    break;
                // move connection line when connecting
                case (int)SMsg.MOUSE_MOVE:
                    tMouse = (SMsgMouse)param;
                    if (_Connection != null)
                    {
                        _Connection.Invalidate();
                        StructInOutput tInOutput;
                        GetConnectionState(tMouse.AbsolutePoint, out tInOutput);
                        // The hovered node writes its reference and then this node writes its own,
                        // so the line names both candidate ends before FindExistConnection
                        // compares it with stored lines.
                        if (tInOutput != null) { tInOutput.SetConnectionReference(_Connection); SetConnectionReference(_Connection); }
                        // Both ends are first put at the cursor, and SetConnectionPoint then pulls
                        // back the end this node owns (an input writes End). The other end is left
                        // following the mouse.
                        _Connection.End = tMouse.AbsolutePoint;
                        _Connection.Start = tMouse.AbsolutePoint;
                        SetConnectionPoint(_Connection);
                        _Connection.Invalidate();
                    }
                    break;
                // toevoegen van de nieuwe connectie
                case (int)SMsg.MOUSE_UP:
                    if (_Connection != null)
                    {
                        tMouse = (SMsgMouse)param;
                        _Connection.Invalidate();
                        // The drag line is taken off the canvas before the hit test. From here on
                        // it only exists again if the connect action inserts it.
                        _Connection.Parent.RemoveSymbol(_Connection);
                        StructInOutput tInOutput;
                        EConnectionState tState = GetConnectionState(tMouse.AbsolutePoint, out tInOutput);
                        List<Action> tActions = new List<Action>();
                        // else new connection
                        if (tState == EConnectionState.EMPTY)
                        {
                            // The target's end is set only after the owning module's user check
                            // passes. Each of the two nodes then supplies its own connect action
                            // through its ACTION_USER handler; for an input, that action deletes
                            // any old line and inserts this one.
                            if (StructInOutSymbol.UserCheckMidiInOutConnect(_Connection))
                            {
                                tInOutput.SetConnectionPoint(_Connection);
                                tActions.Add(GetAction((int)SMsgVSynth.USER_INOUTPUT_CONNECT, _Connection));
                                tActions.Add(tInOutput.GetAction((int)SMsgVSynth.USER_INOUTPUT_CONNECT, _Connection));
                            }
                        }
                        // remove connection
                        else if (tState == EConnectionState.EXIST)
                        {
                            StructConnection tExistConnection = FindExistConnection();
                            tActions.Add(new ActionDeleteSymbol(tExistConnection.Parent, tExistConnection));
                        }
                        // tAction only tests whether anything was collected. The macro actually
                        // run is rebuilt from tActions, which now also holds the module start/stop
                        // update.
                        Action tAction = MacroAction.CreateAction(tActions);
                        if (tAction != null)
                        {
                            tActions.Add(StructInOutSymbol.SoundModule.UpdateStartStopAction());
                            SymbolManager.ActionManager.Add(MacroAction.CreateAction(tActions)).Do();
                        }
                        Invalidate();
                        // Clearing this ends the drag. MOUSE_MOVE and CURSOR ignore nodes
                        // while it is null.
                        _Connection = null;
                    }
                    break;

                // mouse hover toont de lange tekst
                case (int)SMsg.MOUSE_OVER_ENTER:
                    tMouse = (SMsgMouse)param;
                    // The tooltip is anchored at the horizontal centre of the bottom edge. With
                    // Left 40 and Width 21 that is x = 40 + 10 = 50.
                    SSymbolManager.ShowToolTip(this, GetLongText(), new Point(Rect.Rectangle.Left + (Rect.Rectangle.Width >> 1), Rect.Rectangle.Bottom), tMouse.PaintDevice, 1000);
                    break;
                case (int)SMsg.MOUSE_OVER_RELEASE:
                    SSymbolManager.HideToolTip();
                    break;

                // set cursor shape when moving line
                case (int)SMsg.CURSOR:
                    SMsgCursor tMsgCursor = (SMsgCursor)param;
                    // The cursor is set only during a drag. ret = 1 reports that this node chose
                    // it; outside a drag the message is not forwarded to base and ret stays 0.
                    if (_Connection != null)
                    {
                        byte[] tCursor = null;
                        StructInOutput tInOutput;
                        EConnectionState tState = GetConnectionState(tMsgCursor.AbsolutePoint, out tInOutput);
                        switch (tState)
                        {
                            // EMPTY shows the ok cursor, EXIST the cut cursor and INVALID the
                            // standard No cursor. NOTHING leaves tMsgCursor.Cursor unchanged.
                            case EConnectionState.EMPTY:
                                tCursor = VSynth.Properties.Resources.okCursor;
                                break;
                            case EConnectionState.EXIST:
                                tCursor = VSynth.Properties.Resources.cutCursor;
                                break;
                            case EConnectionState.INVALID:
                                tMsgCursor.Cursor = Cursors.No;
                                break;
                        }
                        if (tCursor != null)
                        {
                            // The cursors are stored as byte arrays and loaded through a
                            // MemoryStream, which Cursor can read from.
                            using (System.IO.MemoryStream tMemory = new System.IO.MemoryStream(tCursor))
                            {
                                tMsgCursor.Cursor = new Cursor(tMemory);
                            }
                        }
                        ret = 1;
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
