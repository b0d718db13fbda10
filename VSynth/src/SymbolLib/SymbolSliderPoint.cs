/*
 * Draws a slider thumb shaped as an arrow inside its rectangle, pointing right or down, or turned
 * 180° when RightBottom is false. The arrow outline is rebuilt as a GraphicsPath on every Paint
 * from the current rectangle, Orientation and RightBottom, then filled with a gradient or solid
 * brush and optionally outlined. Msg exposes Orientation and RightBottom through the property
 * messages. The design-item classes pair an info text with a symbol, its type and a preview image;
 * the default slider item supplies a new, pre-coloured rectangle frame each time its symbol is
 * read.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using PropBag;

namespace SymbolLib
{
    /// <summary>
    /// An Arrow, horicontal or vertical
    /// </summary>
    public class SSymbolSliderPoint : SSymbolRectFrame
    {
        /// <summary>
        /// Orientation of the Arrow, horicontal or vertical
        /// </summary>
        public Orientation Orientation = Orientation.Vertical;
        /// <summary>
        /// false: left top side, true: the other
        /// </summary>
        public bool RightBottom = true;

        /// <summary>
        /// Create an Arrow, horicontal or vertical
        /// </summary>
        public override void Create(bool stream)
        {
            // With stream false these colours are applied after the base defaults. With
            // ShowGradient on, Paint fills the arrow with a BackColor-to-FrontColor gradient.
            base.Create(stream);
            if (!stream)
            {
                ShowGradient = true;
                PropTopLeftColor = Color.Gray;
                // This class's Paint never reads BottomRightColor, which is why GET_PROPERTYBAG
                // removes it from the bag.
                PropBottomRightColor = Color.Gray;
                PropBackColor = ControlPaint.Light(Color.LightGray);
                PropFrontColor = Color.DarkGray;
            }
        }
        public override void Paint(PaintArgs e)
        {
            // base.Paint is not called, so the rectangle frame itself is not drawn, only the arrow
            // path.
            using (GraphicsPath gp = new GraphicsPath())
            {
                // arrowLength is 70% of the extent along the arrow and otherLength 35% of the
                // extent across it, so the tip is the middle 30% of the pointing side. Example: a
                // vertical 20×10 rectangle at (0,0) gives the points (0,0), (14,0), (20,3.5),
                // (20,6.5), (14,10), (0,10).
                float arrowLength = Orientation == Orientation.Vertical ? Rect.Rectangle.Width : Rect.Rectangle.Height;
                arrowLength *= 0.7f;
                float otherLength = Orientation == Orientation.Vertical ? Rect.Rectangle.Height : Rect.Rectangle.Width;
                otherLength *= 0.35f;
                if (Orientation == Orientation.Vertical)
                {
                    // GraphicsPath joins consecutive AddLine calls, so the three lines form one
                    // outline. CloseFigure then finishes it back at the starting point.
                    gp.AddLine(Rect.Rectangle.Left, Rect.Rectangle.Top, Rect.Rectangle.Left + arrowLength, Rect.Rectangle.Top);
                    gp.AddLine(Rect.Rectangle.Right, (float)(Rect.Rectangle.Top + otherLength), Rect.Rectangle.Right, Rect.Rectangle.Bottom - otherLength);
                    gp.AddLine(Rect.Rectangle.Left + arrowLength, (float)Rect.Rectangle.Bottom, Rect.Rectangle.Left, Rect.Rectangle.Bottom);
                }
                else
                {
                    // Horizontal: the same shape turned to point down, with the flat tip on the
                    // bottom edge.
                    gp.AddLine(Rect.Rectangle.Left, Rect.Rectangle.Top, Rect.Rectangle.Left, Rect.Rectangle.Top + arrowLength);
                    gp.AddLine(Rect.Rectangle.Left+otherLength, Rect.Rectangle.Bottom, Rect.Rectangle.Right-otherLength, Rect.Rectangle.Bottom);
                    gp.AddLine(Rect.Rectangle.Right, Rect.Rectangle.Top+arrowLength, Rect.Rectangle.Right, Rect.Rectangle.Top);
                }
                gp.CloseFigure();
                if (!RightBottom)
                {//rotate arrow
                    // Rotating 180° about the centre turns a right-pointing arrow to point left,
                    // or a down-pointing one to point up, within the same rectangle.
                    Matrix om = new Matrix();
                    om.RotateAt(180, new PointF(
                            Rect.Rectangle.Left + Rect.Rectangle.Width / 2.0f,
                            Rect.Rectangle.Top + Rect.Rectangle.Height / 2.0f));
                    gp.Transform(om);
                }
                if (ShowGradient)
                {
                    // The gradient spans the whole rectangle, not just the path, and runs from
                    // BackColor to FrontColor in the GradientMode direction.
                    using (Brush b = new LinearGradientBrush(Rect.Rectangle, PropBackColor, PropFrontColor, GradientMode))
                    {
                        e.Graphics.FillPath(b, gp);
                    }
                }
                else if (PropBackColor != Color.Empty)
                {
                    // Without a gradient the path is filled solid, unless BackColor is
                    // Color.Empty, which leaves it unfilled.
                    using (SolidBrush b = new SolidBrush(PropBackColor))
                    {
                        e.Graphics.FillPath(b, gp);
                    }
                }
                // The outline uses TopLeftColor at ThickOutline width; a width of zero or less
                // draws no outline.
                if (ThickOutline > 0)
                {
                    using (Pen p = new Pen(PropTopLeftColor, ThickOutline))
                    {
                        e.Graphics.DrawPath(p, gp);
                    }
                }
            }
        }
        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.GET_PROPERTYBAG://256
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> container = (SMsgType<ExpandablePropertyBag>)param;
                    // The base fills the bag first; RightBottom is then added and the
                    // BottomRightColor entry taken out again.
                    container.Value.Properties.Add(new PropertySpec("RightBottom", typeof(bool)));
                    container.Value.Remove(Resources.Strings.BottomRightColor);
                    break;
                case SMsg.GET_PROPERTY://257
                    {
                        // The base answers its own names first; Orientation and RightBottom are
                        // then read here.
                        base.Msg(msg, param);
                        SMsgProperty prop = (SMsgProperty)param;
                        if (prop.Name == Resources.Strings.Orientation)
                            prop.Value = Orientation;
                        else if (prop.Name == "RightBottom")
                            prop.Value = RightBottom;
                        break;
                    }
                case SMsg.SET_PROPERTY://258
                    {
                        // The base applies the value first, then a matching name here is assigned
                        // and repainted. Each cast throws if prop.Value is not of the expected
                        // type.
                        base.Msg(msg, param);
                        SMsgProperty prop = (SMsgProperty)param;
                        if (prop.Name == Resources.Strings.Orientation)
                        {
                            Orientation = (Orientation)prop.Value;
                            Invalidate();
                        }
                        else if (prop.Name == "RightBottom")
                        {
                            RightBottom = (bool)prop.Value;
                            Invalidate();
                        }
                        break;
                    }
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }

    /// <summary>
    /// This class will be the Baseclass for SymbolDesignItems(Base for DesignPanel)
    /// </summary>
    public abstract class ISymbolDesignItem
    {
        /// <summary>
        /// {Left Mouse Down - to Draw}{Right Mouse Click - Export as XML}
        /// </summary>
        public string InfoText;

        /// <summary>
        /// This class will be the Baseclass for SymbolDesignItems(Base for DesignPanel)
        /// </summary>
        public ISymbolDesignItem(string infoText)
        {
            InfoText = infoText;
        }
        /// <summary>
        /// Image of the SSymbol
        /// </summary>
        public Image Image { get { return Symbol.GetImage(Color.White); } }

        /// <summary>
        /// The Symbol which will be created when drawing
        /// </summary>
        public abstract SSymbol Symbol { get; }
        /// <summary>
        /// Type of the Symbol
        /// </summary>
        public abstract Type Type { get; }
    }
    /// <summary>
    /// The Symbol of the Default SymbolSlider
    /// </summary>
    public class SymbolDesignItemTypeDefaultSlider : ISymbolDesignItem
    {
        /// <summary>
        /// Create the Symbol of the Default SymbolSlider
        /// </summary>
        /// <param name="infoText"></param>
        public SymbolDesignItemTypeDefaultSlider(string infoText)
            : base(infoText)
        { }
        /// <summary>
        /// The Symbol which will be created when drawing
        /// </summary>
        public override SSymbol Symbol { get { return GetSymbol(); } }
        /// <summary>
        /// Output a Symbol of Type SimboleRectFrame
        /// </summary>
        public static SSymbol GetSymbol()
        {
            // A new SSymbolRectFrame is returned on every call, so each read of Symbol, or of
            // Image through it, builds a fresh one. Create(false) runs before the styling below,
            // so the styling is what the frame ends up with.
            SSymbolRectFrame symbolRect = new SSymbolRectFrame();
            symbolRect.Create(false);
            //
            symbolRect.ShowGradient = true;
            symbolRect.GradientMode = LinearGradientMode.Vertical;
            // These colours match what SSymbolSliderPoint.Create sets, but the symbol is a plain
            // rectangle frame, consistent with what Type reports.
            symbolRect.PropTopLeftColor = Color.Gray;
            symbolRect.PropBottomRightColor = Color.Gray;
            symbolRect.PropBackColor = ControlPaint.Light(Color.LightGray);
            symbolRect.PropFrontColor = Color.DarkGray;
            // The frame is sized 22×12 px.
            symbolRect.ResizeTo(11 * 2, 12, false);
            return symbolRect;
        }
        /// <summary>
        /// Type of the Symbol which will be created when drawing
        /// </summary>
        public override Type Type { get { return typeof(SSymbolRectFrame); } }
    }
}
