/*
 * Draws a rectangular frame with evenly spaced tick marks along one or both long sides and an
 * optional line through its middle, laid out vertically or horizontally. Create fills in colours
 * and size only for a new symbol. Paint draws the ticks and the middle line over whatever the base
 * frame paints. Msg exposes the tick and line settings through the property-bag messages and
 * reports a default size. The public fields and their Xml wrappers hold the state Paint reads, and
 * SET_PROPERTY repaints after each change, TickSize through its own setter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using XmlClasses;
using PropBag;

namespace SymbolLib
{
    /// <summary>
    /// A Rectangle/Square with Ticks on the Left
    /// </summary>
    public class SSymbolTickBackground : SSymbolRectFrame
    {
        /// <summary>
        /// The Color of the middle line
        /// </summary>
        [XmlIgnore]
        public Color PropLineColor;
        /// <summary>
        /// Get/Set the Color of the middle line as XmlColor
        /// </summary>
        public XmlColor LineColor { get { return new XmlColor(PropLineColor); } set { PropLineColor = value.Color; } }
        ///<summary>Orientation of SliderPoint</summary>
        public Orientation Orientation = Orientation.Vertical;
        /// <summary>
        /// Which Side to Tick
        /// </summary>
        public TickStyle TickStyle = TickStyle.Both;
        /// <summary>
        /// Raw tick colour that Paint uses. It is kept out of XML and saved through the TickColor
        /// wrapper instead, which builds a new XmlColor on each read.
        /// </summary>
        [XmlIgnore]
        public Color PropTickColor;
        /// <summary>
        /// Get/Set the Color of the Ticks
        /// </summary>
        public XmlColor TickColor { get { return new XmlColor(PropTickColor); } set { PropTickColor = value.Color; } }
        /// <summary>
        /// Number of equal divisions along the symbol's length, not a length in pixels. Paint
        /// divides the long side by it and draws a tick at each inner division point. The default
        /// of 10 matches the default given to the TickSize property spec in Msg.
        /// </summary>
        private int _TickSize = 10;
        /// <summary>
        /// Get/Set the Size of the Ticks
        /// </summary>
        public int TickSize
        {
            get { return _TickSize; }
            set
            {
                // With 2 a single tick sits at the centre. A value of 1 would leave no inner
                // division point, so no tick would be drawn.
                if (value < 2)//the line will be in the middle of two lines, so there are 3 lines
                {
                    throw new OverflowException("TickSize has to be greater than 1");
                }
                // Only a real change repaints, so setting the same value again, as SET_PROPERTY
                // may do, causes no Invalidate.
                if (_TickSize != value)
                {
                    _TickSize = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Create a Rectangle/Square with Ticks on the Left
        /// </summary>
        public SSymbolTickBackground()
        { }
        /// <summary>
        /// Create a Rectangle/Square with Ticks on the Left
        /// </summary>
        public override void Create(bool stream)
        {
            // Base defaults run first. The values below overwrite them only when stream is false;
            // with stream true the fields keep whatever values they already hold.
            base.Create(stream);
            if (!stream)
            {
                PropBackColor = Color.WhiteSmoke;
                Size = DefaultSize;
                PropTickColor = Color.Black;
                PropLineColor = Color.Black;
            }
        }
        /// <summary>
        /// Paint a Rectangle/Square with Ticks on the Left
        /// </summary>
        public override void Paint(PaintArgs e)
        {
            // The frame is painted first, so the ticks and the middle line end up drawn on top of
            // it.
            base.Paint(e);
            //ticks
            if (TickStyle != TickStyle.None)
            {
                float x = 0.0f, y = 0.0f;
                // x is the extent across the ticks and y the extent along which they are spaced.
                // This lets one loop serve both orientations: vertical uses width and height,
                // horizontal swaps them.
                if (Orientation == Orientation.Vertical)
                {
                    x = Rect.Rectangle.Width;
                    y = Rect.Rectangle.Height;
                }
                else
                {
                    x = Rect.Rectangle.Height;
                    y = Rect.Rectangle.Width;
                }
                // Each tick is 20% of the cross extent long, and ticks are y / TickSize apart.
                // Example: a 22×60 vertical frame with TickSize 10 gives ticks 4.4 px long, spaced
                // 6 px apart.
                float fifthx = x / 5;//20%
                float fifthy = y / _TickSize;
                using(Pen tickPen=new System.Drawing.Pen(PropTickColor))
                {
                    // Starts one step in and stops before y, so no tick sits on either end edge.
                    // For 60 px with a step of 6, ticks fall at 6, 12 … 54, nine in all (TickSize
                    // − 1). With y zero the body never runs.
                    for (float yy = fifthy; yy < y; yy += fifthy)
                    {
                        if (TickStyle == TickStyle.Both || TickStyle == TickStyle.TopLeft)
                        {
                            // Vertical: ticks are horizontal lines counted up from the bottom
                            // edge, running inward from the left edge. End points are rounded to
                            // whole pixels.
                            if (Orientation == Orientation.Vertical)
                            {
                                e.Graphics.DrawLine(tickPen,
                                    Rect.Rectangle.Left,
                                    (int)Math.Round(Rect.Rectangle.Bottom - yy),
                                    (int)Math.Round((double)(Rect.Rectangle.Left + fifthx)),
                                    (int)Math.Round((double)(Rect.Rectangle.Bottom - yy)));
                            }
                            else
                            {
                                // Horizontal: ticks are vertical lines counted rightward from the
                                // left edge, hanging down from the top edge.
                                e.Graphics.DrawLine(tickPen,
                                    (int)Math.Round((double)(Rect.Rectangle.Left + yy)),
                                    Rect.Rectangle.Top,
                                    (int)Math.Round((double)(Rect.Rectangle.Left + yy)),
                                    (int)Math.Round((double)(Rect.Rectangle.Top + fifthx)));
                            }
                        }
                        if (TickStyle == TickStyle.Both || TickStyle == TickStyle.BottomRight)
                        {
                            // Mirror of the TopLeft case: ticks run inward from the right edge, or
                            // up from the bottom edge when horizontal.
                            if (Orientation == Orientation.Vertical)
                            {
                                e.Graphics.DrawLine(tickPen,
                                    Rect.Rectangle.Right,
                                    (int)Math.Round((double)(Rect.Rectangle.Bottom - yy)),
                                    (int)Math.Round((double)(Rect.Rectangle.Right - fifthx)),
                                    (int)Math.Round((double)(Rect.Rectangle.Bottom - yy)));
                            }
                            else
                            {
                                e.Graphics.DrawLine(tickPen,
                                    (int)Math.Round((double)(Rect.Rectangle.Left + yy)),
                                    (int)Math.Round((double)(Rect.Rectangle.Bottom - fifthx)),
                                    (int)Math.Round((double)(Rect.Rectangle.Left + yy)),
                                    Rect.Rectangle.Bottom);
                            }
                        }
                    }
                }
            }
            //line in the middle
            if (!XmlColor.IsTransparentOrEmpty(PropLineColor))
            {
                // Reached only for a visible colour; a transparent or empty line colour is what
                // switches the middle line off.
                using (Pen linePen = new Pen(PropLineColor))
                {
                    if (Orientation == Orientation.Vertical)
                    {
                        // The line runs through the horizontal centre along the full height but
                        // stops ThickOutline short of each end, so it stays clear of the outline's
                        // width.
                        float middle = Rect.Rectangle.Left + Rect.Rectangle.Width / 2f;
                        e.Graphics.DrawLine(linePen, middle, Rect.Rectangle.Bottom - ThickOutline, middle, Rect.Rectangle.Top + ThickOutline);
                    }
                    else
                    {
                        // Horizontal case: the same line along the vertical centre, inset by
                        // ThickOutline from the left and right edges.
                        float middleHeight = Rect.Rectangle.Top + Rect.Rectangle.Height / 2f;
                        e.Graphics.DrawLine(linePen, Rect.Rectangle.Left + ThickOutline, middleHeight, Rect.Rectangle.Right - ThickOutline, middleHeight);
                    }
                }
            }
        }
        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.DEFAULT_SIZE:
                    {
                        // param must be an SMsgSize. The size is replaced outright, ignoring both
                        // the incoming value and the base class.
                        SMsgSize size = (SMsgSize)param;
                        // Answers message SMsg.DEFAULT_SIZE with a fixed 22×60 size.
                        size.Size = new Size(22, 60);
                        // Returns 1 for this message, while the three property messages below
                        // return 0 whatever the base returns.
                        ret = 1;
                        break;
                    }
                case SMsg.GET_PROPERTYBAG://256
                    // The base fills the bag first, then the tick and line properties are appended
                    // after its entries.
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> container = (SMsgType<ExpandablePropertyBag>)param;
                    container.Value.Properties.Add(new PropertySpec("TickStyle", typeof(TickStyle)));
                    // Colours are advertised as Color, not XmlColor, so GET_PROPERTY and
                    // SET_PROPERTY below exchange plain Color values with the bag.
                    container.Value.Properties.Add(new PropertySpec("TickColor", typeof(Color), null, "Show Color for all Ticks", null));
                    container.Value.Properties.Add(new PropertySpec("TickSize", typeof(int), null, "Show Size Ticks", 10));
                    container.Value.Properties.Add(new PropertySpec("LineColor", typeof(Color), null, "Show the middle Line Color", null));
                    break;
                case SMsg.GET_PROPERTY://257
                    {
                        // The base answers its own names first; a name matched here then sets
                        // prop.Value after it.
                        base.Msg(msg, param);
                        SMsgProperty prop = (SMsgProperty)param;
                        // Names compared here must match the PropertySpec names added under
                        // SMsg.GET_PROPERTYBAG. Orientation comes from the resource strings, the
                        // rest are literals.
                        if (prop.Name == Resources.Strings.Orientation)
                            prop.Value = Orientation;
                        else if (prop.Name == "TickStyle")
                            prop.Value = TickStyle;
                        else if (prop.Name == "TickColor")
                            prop.Value = PropTickColor;
                        else if (prop.Name == "TickSize")
                            prop.Value = TickSize;
                        else if (prop.Name == "LineColor")
                            prop.Value = PropLineColor;
                        break;
                    }
                case SMsg.SET_PROPERTY://258
                    {
                        // The base applies the value first, then the matching field here is
                        // assigned and the symbol invalidated. Each cast throws if prop.Value is
                        // not of the expected type.
                        base.Msg(msg, param);
                        SMsgProperty prop = (SMsgProperty)param;
                        if (prop.Name == Resources.Strings.Orientation)
                        {
                            Orientation = (Orientation)prop.Value;
                            Invalidate();
                        }
                        else if (prop.Name == "TickStyle")
                        {
                            TickStyle = (TickStyle)prop.Value;
                            Invalidate();
                        }
                        else if (prop.Name == "TickColor")
                        {
                            PropTickColor = (Color)prop.Value;
                            Invalidate();
                        }
                        else if (prop.Name == "TickSize")
                        {
                            // Goes through the TickSize setter, so a value below 2 throws
                            // OverflowException and an unchanged value causes no repaint.
                            TickSize = (int)prop.Value;
                        }
                        else if (prop.Name == "LineColor")
                        {
                            PropLineColor = (Color)prop.Value;
                            Invalidate();
                        }
                        break;
                    }
                default:
                    // Any other message is answered by the base class, and its result is returned.
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
