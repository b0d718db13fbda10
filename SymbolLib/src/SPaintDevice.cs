/*
 * Maps between document coordinates and the pixel coordinates of a scrollable WinForms control. A
 * document point is scaled by ScaleX/ScaleY and then shifted by the scroll position plus
 * OffsetX/OffsetY, and ViewToDoc on point arrays undoes that. The point, rectangle and Graphics
 * methods all build the same kind of Matrix, so ScrollPosX/Y must be current before converting;
 * UpdateScroller copies them from AutoScrollPosition. UpdateScroller also sizes the control's
 * scroll range from a document rectangle.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace SymbolLib
{
    public class SPaintDevice
    {
        [XmlIgnore]
        public ScrollableControl Control;

        /// <summary>
        /// Write-only shortcut that sets the same scale on both axes.
        /// </summary>
        public float ScaleXY { set { ScaleX = value; ScaleY = value; } }
        /// <summary>
        /// Extra view shift added after the scroll position; zero here and virtual, so a derived
        /// device can supply its own.
        /// </summary>
        public virtual float OffsetX { get { return 0; } }
        public virtual float OffsetY { get { return 0; } }
        /// <summary>
        /// Copied from Control.AutoScrollPosition, which is zero or negative once scrolled, so
        /// adding it moves content up and left.
        /// </summary>
        public float ScrollPosX = 0;
        public float ScrollPosY = 0;

        public float ScaleX = 1;
        public float ScaleY = 1;

        [XmlIgnore]
        public GraphicsUnit GraphicsUnit = GraphicsUnit.Pixel;

        public SPaintDevice(ScrollableControl control)
        {
            Control = control;
        }

        protected void _UpdateScroller(Rectangle range)
        {
            if (Control.AutoScroll)
            {
                // Only the width and height of the converted range are used, and the translation
                // cancels in Right minus Left; a 100x50 range at ScaleXY 2 gives a 200x100 minimum
                // scroll size.
                DocToView(ref range);
                Control.AutoScrollMinSize = new Size(range.Width, range.Height);

                // Read after AutoScrollMinSize is set, since changing the scroll range can move
                // the current position.
                ScrollPosX = Control.AutoScrollPosition.X;
                ScrollPosY = Control.AutoScrollPosition.Y;
            }
        }

        public virtual void UpdateScroller(Rectangle range)
        {
            _UpdateScroller(range);
        }

        public void DocToView(ref Point[] pts)
        {
            using (Matrix m = new Matrix())
            {
                // Translate is appended and Scale is prepended, so points are scaled first and
                // then shifted: doc (5,5) with ScaleXY 2 and ScrollPosX/Y -10 maps to (0,0).
                m.Translate(ScrollPosX + OffsetX, ScrollPosY + OffsetY, MatrixOrder.Append);
                m.Scale(ScaleX, ScaleY);
                m.TransformPoints(pts);
            }
        }

        public void DocToView(ref Point pt)
        {
            Point[] p = new Point[] { new Point(pt.X, pt.Y) };
            DocToView(ref p);
            pt = p[0];
        }
        public void DocToView(ref Rectangle rc)
        {
            Point[] p = new Point[2];
            p[0].X = rc.Left;
            p[0].Y = rc.Top;
            p[1].X = rc.Right;
            p[1].Y = rc.Bottom;
            DocToView(ref p);
            rc.X = p[0].X;
            rc.Y = p[0].Y;
            rc.Width = p[1].X - p[0].X;
            rc.Height = p[1].Y - p[0].Y;
        }

        public void ViewToDoc(Graphics g)
        {
            using (Matrix m = new Matrix())
            {
                // Puts the document-to-view mapping on g, the same one DocToView uses, so later
                // drawing given in document units lands at the matching pixels.
                m.Scale(ScaleX, ScaleY);
                m.Translate(ScrollPosX + OffsetX, ScrollPosY + OffsetY, MatrixOrder.Append);
                g.Transform = m;
            }
        }

        public void ViewToDoc(ref Point[] pts)
        {
            using (Matrix m = new Matrix())
            {
                // Inverse of DocToView, (view - scroll - offset) / scale: view (0,0) with scale 2
                // and scroll -10 returns (5,5). ScaleX and ScaleY must be nonzero.
                m.Scale(1 / ScaleX, 1 / ScaleY);
                m.Translate(-(ScrollPosX + OffsetX) / ScaleX, -(ScrollPosY + OffsetY) / ScaleY, MatrixOrder.Append);
                m.TransformPoints(pts);
            }
        }
        public Point ViewToDoc(Point pt)
        {
            Point[] p = new Point[] { new Point(pt.X, pt.Y) };
            ViewToDoc(ref p);
            return p[0];
        }
        public void ViewToDoc(ref Rectangle rc)
        {
            Point[] p = new Point[2];
            p[0].X = rc.Left;
            p[0].Y = rc.Top;
            p[1].X = rc.Right;
            p[1].Y = rc.Bottom;
            ViewToDoc(ref p);
            rc.X = p[0].X;
            rc.Y = p[0].Y;
            rc.Width = p[1].X - p[0].X;
            rc.Height = p[1].Y - p[0].Y;
        }
    }
}
