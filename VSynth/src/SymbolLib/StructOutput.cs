/*
 * Builds the output end of a connection: this node places where a line starts, writes its own
 * block and node names into the line, and collects the lines that start here. Any message it does
 * not handle goes on to StructInOutput, which runs dragging, menus and undo. A line belongs to an
 * output only through its OutputSymbol and OutputId fields, which are matched against the panel's
 * connection group. Painting mirrors the input node, with the notch on the right edge where lines
 * leave.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SymbolLib
{
    /// <summary>
    /// An output may feed any number of lines. Its script value is block sound id, "O" and node
    /// name, with "{V}" added when stereo.
    /// </summary>
    public abstract class StructOutput : StructInOutput
    {
        public StructOutput()
        {
        }
        
        public override string Script_GetValue()
        {
            // For example sound id "S1" with name "2" gives "S1O2" in mono and "S1O2{V}" in
            // stereo.
            return StructInOutSymbol.SoundId + "O" + Name + (Mono ? "" : "{V}");
        }

        public override void Paint(PaintArgs e)
        {
            base.Paint(e);
            using (Pen pen = new Pen(this.DefaultColor))
            {
                e.Graphics.DrawRectangle(pen, this.Rect.Rectangle);
                using (Brush brush = new SolidBrush(Color.Black))
                {
                    // The text area stops 4 pixels short of the right edge, so the centred label
                    // keeps clear of the notch drawn there.
                    RectangleF textRect = RectangleF.FromLTRB(this.Rect.Rectangle.Left, this.Rect.Rectangle.Top, this.Rect.Rectangle.Right - 4, this.Rect.Rectangle.Bottom - 1);
                    StringFormat tStringFormat = new StringFormat();
                    tStringFormat.Alignment = StringAlignment.Center;
                    e.Graphics.DrawString(GetShortText(), DefaultFont, brush, textRect, tStringFormat);
                }
                List<StructConnection> tStructConnection = GetConnections();
                // Mid height of the box, the same Y that SET_CONNECTION_POINT gives the line
                // start, so the notch lines up with the line. For example Top 10 and Height 12
                // gives 16.
                int tY = this.Rect.Rectangle.Top + (this.Rect.Rectangle.Height >> 1);
                if (Mono)
                {
                    // A null list means no line starts here, so an open bracket is drawn. Any list
                    // that is not null gives a filled notch.
                    if (tStructConnection == null)
                    {
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Right, tY - 1, this.Rect.Rectangle.Right - 4, tY - 1);
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Right - 4, tY - 1, this.Rect.Rectangle.Right - 4, tY + 1);
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Right, tY + 1, this.Rect.Rectangle.Right - 4, tY + 1);
                    }
                    else
                    {
                        // The filled notch covers the 4 pixels left of the right edge, 3 high for
                        // mono and 8 high for stereo.
                        using (Brush brush = new SolidBrush(this.DefaultColor)) { e.Graphics.FillRectangle(brush, this.Rect.Rectangle.Right - 4, tY - 1, 4, 3); }
                    }
                }
                else
                {
                    if (tStructConnection == null)
                    {
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Right, tY - 4, this.Rect.Rectangle.Right - 4, tY - 4);
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Right - 4, tY - 4, this.Rect.Rectangle.Right - 4, tY + 4);
                        e.Graphics.DrawLine(pen, this.Rect.Rectangle.Right - 4, tY + 4, this.Rect.Rectangle.Right + 0, tY + 4);
                    }
                    else
                    {
                        using (Brush brush = new SolidBrush(this.DefaultColor))
                        {
                            e.Graphics.FillRectangle(brush, this.Rect.Rectangle.Right - 4, tY - 4, 4, 8);
                        }
                    }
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
                    // The line starts one pixel right of the output box, at mid height.
                    tConnection.Start.X = Rect.Rectangle.Right + 1;
                    tConnection.Start.Y = Rect.Rectangle.Top + (Rect.Rectangle.Height >> 1);
                    break;
                case (int)SMsgVSynth.INOUTPUT_SET_CONNECTION_REFERENCE:
                    tConnection = (StructConnection)param;
                    // These two names are the only link from a line back to this node. A line
                    // whose stored names differ from the current block and node names is no longer
                    // found by GET_CONNECTIONS.
                    tConnection.OutputSymbol = StructInOutSymbol.Name;
                    tConnection.OutputId = Name;
                    break;
                case (int)SMsgVSynth.INOUTPUT_GET_CONNECTIONS:
                    // Without a panel connection group nothing is added, and the node is treated
                    // as unconnected.
                    SSymbolGroup tSSymbolGroup = ConnectionGroup;
                    if (tSSymbolGroup != null)
                    {
                        SMsgTypeList<StructConnection> tConnections = (SMsgTypeList<StructConnection>)param;
                        StructInOutSymbol tStructInOutSymbol = StructInOutSymbol;
                        // Collects every line that starts at this node, so the list may hold
                        // several lines.
                        foreach (StructConnection tStructConnectionRef in tSSymbolGroup.List)
                        {
                            // Both names must match, because node names alone can be the same on
                            // different blocks. The loop casts every symbol in the group to
                            // StructConnection.
                            if (tStructConnectionRef.OutputSymbol == tStructInOutSymbol.Name && tStructConnectionRef.OutputId == Name)
                            {
                                tConnections.Add(tStructConnectionRef);
                            }
                        }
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
