/*
 * A rectangle symbol adds a two-color outline drawn over the inherited fill: top and left edges in
 * one color, bottom and right in the other. It can also show a tooltip while the mouse is over it.
 * Create gives newly made symbols silver and gray outline colors. Msg narrows the client area by
 * the outline thickness, shows and hides the tooltip on mouse enter and release, and adds Outline,
 * TopLeftColor and BottomRightColor to the property bag. It reads and writes them only after
 * SSymbolRect has handled the same message.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using XmlClasses;
using System.Windows.Forms;
using SymbolLib.Resources;

namespace SymbolLib
{
    //------------------------------------------
    public class SSymbolRectFrame : SSymbolRect
    {
        /// <summary>
        /// The live outline colors are skipped by the serializer and saved through the TopLeftColor
        /// and BottomRightColor wrappers.
        /// </summary>
        [XmlIgnore]
        public Color PropTopLeftColor;
        [XmlIgnore]
        public Color PropBottomRightColor;
        /// <summary>
        /// ToolTipText is not saved with the symbol; null or empty means no tooltip is shown or
        /// hidden.
        /// </summary>
        [XmlIgnore]
        public string ToolTipText;

        public XmlColor TopLeftColor { get { return new XmlColor(PropTopLeftColor); } set { PropTopLeftColor = value.Color; } }
        public XmlColor BottomRightColor { get { return new XmlColor(PropBottomRightColor); } set { PropBottomRightColor = value.Color; } }
        /// <summary>
        /// The property editor limits ThickOutline to 0 to 2, but code that assigns the field
        /// directly is not checked.
        /// </summary>
        public int ThickOutline = 1;


        //------------------------------------------
        public SSymbolRectFrame()
        {
        }

        //------------------------------------------
        public void SwitchOutlineColor(bool repaint)
        {
            // The two outline colors trade places, so the Create defaults of silver and gray
            // become gray and silver.
            Color c = PropTopLeftColor;
            PropTopLeftColor = PropBottomRightColor;
            PropBottomRightColor = c;
            if (repaint)
            {
                // Invalidate repaints only when the symbol is attached to a manager; a detached
                // symbol just changes its colors.
                Invalidate();
            }
        }

        //------------------------------------------
        public void PaintOutline(PaintArgs e)
        {
            if (ThickOutline > 0)
            {
                // This goes through the Color overload, so two pens are created and disposed on
                // every paint.
                GraphicHelper.PaintOutline(e.Graphics, PropTopLeftColor, PropBottomRightColor, Rect.Rectangle, ThickOutline);
            }
        }


        //------------------------------------------
        [XmlIgnore]
        public Rectangle ClientRectangle
        {
            get
            {
                // The inner area excludes the outline on every side: rect 0..20 with outline 2
                // gives 2..18.
                return Rectangle.FromLTRB(Rect.Rectangle.Left + ThickOutline,
                                          Rect.Rectangle.Top + ThickOutline,
                                          Rect.Rectangle.Right - ThickOutline,
                                          Rect.Rectangle.Bottom - ThickOutline);

            }
        }

        //------------------------------------------
        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                // Only fresh symbols get default colors; deserialized ones keep their stored
                // colors.
                PropTopLeftColor = Color.Silver;
                PropBottomRightColor = Color.Gray;
            }
        }


        //------------------------------------------
        protected void DrawRectFrame(PaintArgs e)
        {
            // The fill is drawn first and the outline second, so the fill never covers the
            // outline.
            base.Paint(e); //Paint SSymbolRect
            PaintOutline(e);
        }
        //------------------------------------------
        public override void Paint(PaintArgs e)
        {
            DrawRectFrame(e);

        }
        //------------------------------------------
        public override int Msg(int msg, object param)
        {
            int r = 0;
            switch (msg)
            {
                case SMsg.CLIENT_RECT:
                    {
                        // With no outline the client area is the whole rectangle, so the base
                        // answer is used.
                        if (ThickOutline > 0)
                        {
                            // Example: a rect of (0,0,20,20) with outline 2 inflated by -2 gives
                            // (2,2,16,16).
                            SMsgRect n = (SMsgRect)param;
                            n.Rectangle = Rect.Rectangle;
                            n.Rectangle.Inflate(-ThickOutline, -ThickOutline);
                            r = 1;
                        }
                        else
                        {
                            r = base.Msg(msg, param);
                        }
                        break;
                    }
                case SMsg.MOUSE_OVER_ENTER:
                    {
                        // The base and its callback see the enter before the tooltip is shown.
                        base.Msg(msg, param);
                        SMsgMouse sMsgShowToolTip = (SMsgMouse)param;
                        if (!string.IsNullOrEmpty(ToolTipText))
                        {
                            // rr.Width >> 1 halves the width, so a frame at Left 10 and 40 wide
                            // puts the tooltip at x 30.
                            Rectangle rr = Rect.Rectangle;
                            // The tooltip is anchored at the bottom centre of the frame and shown
                            // for 3000 ms.
                            SSymbolManager.ShowToolTip(this, this.ToolTipText, new Point(rr.Left + (rr.Width >> 1), rr.Bottom), sMsgShowToolTip.PaintDevice, 3000);
                        }
                        break;
                    }
                case SMsg.MOUSE_OVER_RELEASE:
                    {
                        base.Msg(msg, param);
                        // The hide is tied to the same non-empty text check as the show, so frames
                        // without text leave any other tooltip alone.
                        if (!string.IsNullOrEmpty(ToolTipText))
                        {
                            SSymbolManager.HideToolTip();
                        }

                        break;
                    }
                case SMsg.GET_PROPERTYBAG:
                    {
                        // The base adds the rectangle's four properties first, so the frame's
                        // three follow them in the bag.
                        base.Msg(msg, param);
                        SMsgType<ExpandablePropertyBag> mg = (SMsgType<ExpandablePropertyBag>)param;
                        mg.Value.Properties.Add(new PropBag.PropertySpec(Strings.Outline, typeof(int)));
                        mg.Value.Properties.Add(new PropBag.PropertySpec(Strings.TopLeftColor, typeof(Color)));
                        mg.Value.Properties.Add(new PropBag.PropertySpec(Strings.BottomRightColor, typeof(Color)));


                        break;
                    }

                case SMsg.GET_PROPERTY:
                    {
                        // The base fills values for the rectangle's names; the frame's names are
                        // matched after that.
                        base.Msg(msg, param);
                        SMsgProperty mm = (SMsgProperty)param;
                        if (mm.Name == Strings.Outline)
                        {
                            mm.Value = ThickOutline;
                        }
                        else if (mm.Name == Strings.TopLeftColor)
                        {
                            mm.Value = PropTopLeftColor;
                        }
                        else if (mm.Name == Strings.BottomRightColor)
                        {
                            mm.Value = PropBottomRightColor;
                        }
                        break;
                    }

                case SMsg.SET_PROPERTY:
                    {
                        // Undo is recorded by the base before validation, so an out-of-range
                        // outline throws after the change was already logged.
                        r = base.Msg(msg, param);
                        SMsgProperty m = (SMsgProperty)param;
                        if (m.Name == Strings.Outline)
                        {
                            // The outline is limited to 0 to 2 pixels.
                            if ((int)m.Value < 0 || (int)m.Value > 2)
                            {
                                // The exception leaves SetProperty before SET_PROPERTY_FINISH is
                                // sent, and ThickOutline keeps its old value.
                                throw new OverflowException("Outline has to be between 0 - 2");
                            }
                            ThickOutline = (int)m.Value;
                        }
                        else if (m.Name == Strings.TopLeftColor)
                        {
                            // These casts throw if the value is not a Color.
                            PropTopLeftColor = (Color)m.Value;
                        }
                        else if (m.Name == Strings.BottomRightColor)
                        {
                            PropBottomRightColor = (Color)m.Value;
                        }

                        break;
                    }


                default:
                    {
                        // Other messages go to SSymbolRect and then to the base, and that reply is
                        // returned.
                        r = base.Msg(msg, param);
                        break;
                    }
            }
            return r;
        }
    }
}
