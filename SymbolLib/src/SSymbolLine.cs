/*
 * A straight-line symbol defined by two points, with a color that survives XML serialization and a
 * pen width. Bounds, painting, moves, resizes and hit tests all derive from Start and End. A
 * resize moves only End, and a hit test uses the line's path widened by the pen.
 */
using System.Drawing;
using System.Xml.Serialization;
using XmlClasses;
using System.Drawing.Drawing2D;

namespace SymbolLib
{
    //--------------------------------------------------
    // !!! SSymbolLine
    //--------------------------------------------------
    public class SSymbolLine : SSymbol
    {

        //--------------------------------------------------
        // !!! MEMBER VARIABLES
        //--------------------------------------------------
        public Point Start;
        /// <summary>
        /// Either point may be the left or the upper one; GetRect normalizes the order.
        /// </summary>
        public Point End;

        /// <summary>
        /// XmlSerializer skips the Color itself; LineColor carries it through serialization as an
        /// XmlColor.
        /// </summary>
        [XmlIgnore]
        public Color PropLineColor;

        public XmlColor LineColor
        {
            get { return new XmlColor(PropLineColor); }
            set { PropLineColor = value.Color; }
        }

        public float LineWidth = 1f;

        //--------------------------------------------------
        // !!! MEMBER METHODS
        //--------------------------------------------------

        //--------------------------------------------------
        public SSymbolLine()
        {
        }

        //--------------------------------------------------
        public void SetStartEnd(int x1, int y1, int x2, int y2)
        {
            Start.X = x1;
            Start.Y = y1;
            End.X = x2;
            End.Y = y2;
        }

        //--------------------------------------------------
        public override Rectangle GetRect
        {
            get
            {
                // FromLTRB gives a negative width or height when End lies left of or above Start,
                // so the result is passed through XmlRectangle.Normalize.
                Rectangle result = Rectangle.FromLTRB(Start.X, Start.Y, End.X, End.Y);
                XmlRectangle.Normalize(ref result);
                return result;
            }
        }

        //--------------------------------------------------
        public override void Paint(PaintArgs e)
        {
            using (Pen pen = new Pen(PropLineColor, LineWidth))
                e.Graphics.DrawLine(pen, Start, End);
        }

        //--------------------------------------------------
        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsg.MOVETO:
                    {
                        Point offset = (Point)param;
                        // param is an offset applied to both points.
                        Start.Offset(offset);
                        End.Offset(offset);
                        break;
                    }

                case SMsg.RESIZE:
                    {
                        Size size = (Size)param;
                        // param is a size delta applied to End only, so Start stays anchored.
                        End.X += size.Width;
                        End.Y += size.Height;
                        break;
                    }

                case SMsg.HITTEST:
                    // A zero-length line is never hit.
                    if (Start != End)
                    {
                        SMsgHitTest dataHT = (SMsgHitTest)param;
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            path.AddLine(Start, End);
                            using (Pen pen = new Pen(PropLineColor, LineWidth))
                                path.Widen(pen);
                            if (path.IsVisible(dataHT.Point))
                            {
                                // On a hit the line reports itself in the message and returns 1; a
                                // miss returns 0 without calling the base.
                                dataHT.Symbol = this;
                                result = 1;
                            }
                        }
                    }
                    break;

                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }
    }
}
