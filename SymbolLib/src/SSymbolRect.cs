/*
 * A rectangle symbol stores its bounds in the serializable Rect field and paints itself as a solid
 * or gradient fill. Msg overrides the base dispatcher. Move and resize change Rect in place and
 * then pass the message on so the callback sees it. Hit test, client area and default size are
 * answered here with a reply of 1. Property messages call the base first, which builds the bag or
 * records undo, and then add, read or write BackColor, FrontColor, ShowGradient and GradientMode.
 * Colors live in plain Color fields that the serializer skips, and the XmlColor wrapper properties
 * carry them to XML.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using XmlClasses;
using System.Windows.Forms;
using SymbolLib.Resources;
using System.Drawing.Drawing2D;

namespace SymbolLib
{
    //------------------------------------------
    public class SSymbolRect : SSymbol
    {
        /// <summary>
        /// Rect is the single source of the symbol's bounds: GetRect, hit testing, the client area
        /// and painting all read it, and MOVETO and RESIZE change Rect.Rectangle in place.
        /// </summary>
        public XmlRectangle Rect;
        /// <summary>
        /// These Color fields are what painting and the property bag use; the serializer skips them
        /// and writes FrontColor and BackColor below instead.
        /// </summary>
        [XmlIgnore]public Color PropFrontColor;
        [XmlIgnore]public Color PropBackColor;
        /// <summary>
        /// ShowGradient chooses gradient over solid fill in PaintBackground and also decides
        /// whether FrontColor is editable in the property bag.
        /// </summary>
        public bool ShowGradient;
        /// <summary>
        /// Each get wraps the current color in a new XmlColor and each set copies the color back
        /// out, so the XML form and the Prop fields always carry the same value.
        /// </summary>
        public XmlColor FrontColor { get { return new XmlColor(PropFrontColor); } set { PropFrontColor = value.Color; } }
        public XmlColor BackColor { get { return new XmlColor(PropBackColor); } set { PropBackColor = value.Color; } }
        /// <summary>
        /// GradientMode only has an effect while ShowGradient is true.
        /// </summary>
        public LinearGradientMode GradientMode = LinearGradientMode.ForwardDiagonal;

        //------------------------------------------
        public SSymbolRect()
        {
        }

        //------------------------------------------
        public static Point GetPoint(ContentAlignment align, Rectangle content, Size obj)
        {
            // Unlisted alignments, including TopLeft, keep x and y at 0 and are then clamped to
            // content's top-left.
            int x = 0;
            int y = 0;

            // Example for MiddleRight with content (10,10,100,40) and an object of 20x8: x = 110 -
            // 20 = 90 and y = 10 + (20 - 4) = 26.
            switch (align)
            {
                case ContentAlignment.TopCenter:
                    // Centering uses integer halves: content width 11 and object 4 give an offset
                    // of 5 - 2 = 3.
                    x = content.Left + (content.Width / 2 - obj.Width / 2);
                    y = content.Top;
                    break;
                // Rectangle.Right is Left + Width, so the object's right edge lands exactly on
                // content.Right; the Bottom cases work the same way vertically.
                case ContentAlignment.TopRight:
                    x = content.Right - obj.Width;
                    y = content.Top;
                    break;
                case ContentAlignment.MiddleLeft:
                    x = content.Left;
                    y = content.Top + (content.Height / 2 - obj.Height / 2);
                    break;
                case ContentAlignment.MiddleCenter:
                    x = content.Left + (content.Width / 2 - obj.Width / 2); ;
                    y = content.Top + (content.Height / 2 - obj.Height / 2);
                    break;
                case ContentAlignment.MiddleRight:
                    x = content.Right - obj.Width;
                    y = content.Top + (content.Height / 2 - obj.Height / 2);
                    break;
                case ContentAlignment.BottomLeft:
                    x = content.Left;
                    y = content.Bottom - obj.Height;
                    break;
                case ContentAlignment.BottomCenter:
                    x = content.Left + (content.Width / 2 - obj.Width / 2);
                    y = content.Bottom - obj.Height;
                    break;
                case ContentAlignment.BottomRight:
                    x = content.Right - obj.Width;
                    y = content.Bottom - obj.Height;
                    break;
            }
            // Objects bigger than content are pinned to the left/top edge rather than spilling out
            // that side; they can still overflow right or bottom.
            if (x < content.Left) x = content.Left;
            if (y < content.Top) y = content.Top;
            return new Point(x, y);
        }

        //------------------------------------------
        public override Rectangle GetRect
        {
            get
            {
                // The stored rectangle is returned unchanged, so the reported bounds, the hit area
                // and the painted area all come from the same field.
                return Rect.Rectangle;
            }
        }

        /// <summary>
        /// Only the fill is drawn here; subclasses call this through Paint and draw their own parts
        /// on top.
        /// </summary>
        protected void PaintBackground(PaintArgs e)
        {
            if (ShowGradient)
            {
                // Gradient runs from BackColor to FrontColor; LinearGradientBrush throws on a
                // zero-width or zero-height rectangle.
                using (Brush brush = new LinearGradientBrush(Rect.Rectangle, PropBackColor, PropFrontColor, GradientMode))
                {
                    e.Graphics.FillRectangle(brush, Rect.Rectangle);
                }
            }
            else
            {
                // Color.Empty means no fill, so the symbol is transparent.
                if (PropBackColor != Color.Empty)
                {
                    using (SolidBrush brushBack = new SolidBrush(PropBackColor))
                    {
                        e.Graphics.FillRectangle(brushBack, Rect.Rectangle);
                    }
                }
            }
        }
        //------------------------------------------
        public override int Msg(int msg, object param)
        {
            // r stays 0 for the move, resize and property cases, so those return 0 even when the
            // base or the callback replies otherwise.
            int r = 0;
            switch (msg)
            {
                case SMsg.MOVETO:
                    {
                        Point p = (Point)param;
                        // The change is applied to the field in place; the base still gets the
                        // message so the callback can observe it.
                        Rect.Rectangle.Offset(p);
                        base.Msg(msg, param);
                        break;
                    }
                case SMsg.RESIZE:
                    {
                        Size s = (Size)param;
                        // Resize is relative; nothing stops width or height going negative.
                        Rect.Rectangle.Width += s.Width;
                        Rect.Rectangle.Height += s.Height;
                        base.Msg(msg, param);
                        break;
                    }

                case SMsg.HITTEST:
                    {
                        SMsgHitTest n = (SMsgHitTest)param;
                        // A reply of 1 makes the base HitTest return n.Symbol; a reply of 0 leaves
                        // Symbol untouched, and HitTest returns null.
                        r = (Rect.Contains(n.Point)) ? 1 : 0;
                        if (r != 0)
                        {
                            n.Symbol = this;
                        }
                        break;
                    }

                case SMsg.CLIENT_RECT:
                    {
                        SMsgRect n = (SMsgRect)param;
                        // With no outline the whole rectangle is the client area; SSymbolRectFrame
                        // narrows it.
                        n.Rectangle = Rect.Rectangle;
                        r = 1;
                        break;
                    }
                case SMsg.DEFAULT_SIZE:
                    {
                        SMsgSize sMsgDefaultSize = (SMsgSize)param;
                        // Replying 1 makes DefaultSize return 16x16 instead of Size.Empty.
                        sMsgDefaultSize.Size.Width = 16; ;
                        sMsgDefaultSize.Size.Height = 16;
                        r = 1;
                        break;
                    }
                case SMsg.GET_PROPERTYBAG:
                    {
                        // The base runs first because it creates mg.Value when it is null and
                        // hooks the get and set handlers; the Add calls below depend on that bag.
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> mg = (SMsgType<ExpandablePropertyBag>)param;

                        mg.Value.Properties.Add(new PropBag.PropertySpec(Strings.BackColor, typeof(Color)));
                        mg.Value.Properties.Add(new PropBag.PropertySpec(Strings.FrontColor, typeof(Color)));
                        // FrontColor only matters for gradients, so it is read-only when the
                        // gradient is off.
                        if (!ShowGradient)
                        {
                            mg.Value.SetReadOnly(Strings.FrontColor);
                        }

                        // The literal "ShowGradient" must match the same literal in the
                        // GET_PROPERTY and SET_PROPERTY cases, or the property reads null and
                        // writes are ignored.
                        mg.Value.Properties.Add(new PropBag.PropertySpec("ShowGradient", typeof(bool)));
                        mg.Value.Properties.Add(new PropBag.PropertySpec(Strings.GradientMode, typeof(LinearGradientMode)));


                        break;
                    }

                case SMsg.GET_PROPERTY:
                    {
                        // Names not matched below keep whatever value the base or the callback put
                        // into m.Value.
                        base.Msg(msg, param);
                        SMsgProperty m = (SMsgProperty)param;
                        if (m.Name == Strings.BackColor)
                        {
                            m.Value = PropBackColor;
                        }
                        else if (m.Name == Strings.FrontColor)
                        {
                            m.Value = PropFrontColor;
                        }
                        else if (m.Name == "ShowGradient")
                        {
                            m.Value = ShowGradient;
                        }
                        else if (m.Name == Strings.GradientMode)
                        {
                            m.Value = GradientMode;
                        }

                        break;
                    }
                case SMsg.SET_PROPERTY:
                    {
                        // The base runs first so undo records the old value before the fields are
                        // overwritten.
                        base.Msg(msg, param);
                        SMsgProperty m = (SMsgProperty)param;
                        if (m.Name == Strings.BackColor)
                        {
                            // These casts throw if the value is not the exact type for the named
                            // property.
                            PropBackColor = (Color)m.Value;
                        }
                        else if (m.Name == Strings.FrontColor)
                        {
                            PropFrontColor = (Color)m.Value;
                        }
                        else if (m.Name == "ShowGradient")
                        {
                            // FrontColor is made read-only only while the bag is built, so a
                            // change here shows in the editor only after the next GET_PROPERTYBAG.
                            ShowGradient = (bool)m.Value;
                        }
                        else if (m.Name == Strings.GradientMode)
                        {
                            GradientMode = (LinearGradientMode)m.Value;
                        }
                        break;
                    }

                default:
                    {
                        // Unhandled messages pass the base reply through unchanged.
                        r = base.Msg(msg, param);
                        break;
                    }
            }
            return r;
        }

        public override void Paint(PaintArgs e)
        {
            // Only the background is painted, so a plain SSymbolRect with an empty BackColor and
            // no gradient draws nothing.
            PaintBackground(e);
        }
    }
}
