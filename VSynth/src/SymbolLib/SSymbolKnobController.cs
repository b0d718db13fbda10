/*
 * Draws a rotary knob whose value is a ValueMinMaxRange percent mapped onto a 300-degree arc, and
 * lets the user change that value by dragging the mouse vertically. All interaction arrives
 * through Msg. That covers sizing requests, mouse press, move and release, value get and set, and
 * property-bag reads and writes of the skin, three colors and the tooltip flag. The knob
 * subscribes to its range's OnChange, so any range change, whether from a drag or from outside,
 * triggers Invalidate and then Paint. Drag state lives in static fields shared by every knob
 * instance. Paint and the mouse cases use ValueMinMaxRange without a null check, so a range must
 * be in place first, as Create(false) provides.
 */
using System;
using System.Windows.Forms;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using PropBag;
using XmlClasses;
using Utilities;
using Time = System.Int64;

namespace SymbolLib
{
    public class SSymbolKnobController : SSymbolRect
    {
        // Why PropColor?  XMLSerializer skips over the property and stores as R, G, B
        // which is a bit faster on load - but is not needed as this is a small file to store/load
        [XmlIgnore]
        public Color PropKnobColor;

        /// <summary>
        /// Serialized form of PropKnobColor. The getter wraps a new XmlColor on each read, so
        /// changing the returned object does not change the knob; only assigning the property does.
        /// </summary>
        public XmlColor KnobColor
        {
            get{ return new XmlColor(PropKnobColor);}
            set{PropKnobColor = value.Color;}
        }        

        public Color PropScaleColor;

        /// <summary>
        /// Same wrapping for PropScaleColor. That color draws the flat skin's value arc and ticks
        /// and the deep skin's background gradient.
        /// </summary>
        public XmlColor ScaleColor
        {
            get { return new XmlColor(PropScaleColor); }
            set { PropScaleColor = value.Color; }
        }
         

        public Color PropPointerColor;

        /// <summary>
        /// Same wrapping for PropPointerColor. That color draws the pointer in both skins and the
        /// deep skin's value pie.
        /// </summary>
        public XmlColor PointerColor
        {
            get { return new XmlColor(PropPointerColor); }
            set { PropPointerColor = value.Color; }
        }
        /// <summary>
        /// Selects the Paint branch: Flat strokes arcs, while Deep fills gradient circles and a
        /// pie. It is edited through the "Skin" property.
        /// </summary>
        public enum KnobTypes {Flat, Deep};
        public KnobTypes KnobType;
         
        private ValueMinMaxRange _ValueMinMaxRange;        
        public ValueMinMaxRange ValueMinMaxRange
        {
            get { return this._ValueMinMaxRange;   }
            set
            {
                // Moves the OnChange subscription from the old range to the new one. Without the
                // unsubscribe, a replaced range would still call Invalidate on this knob. A null
                // value is accepted and just leaves the knob unsubscribed.
                if (_ValueMinMaxRange != null)
                {
                    _ValueMinMaxRange.OnChange -= SendChangeType;
                }
                _ValueMinMaxRange = value;
                if (_ValueMinMaxRange != null)
                {
                    _ValueMinMaxRange.OnChange += SendChangeType;
                }
            }
        }

        public bool ShowToolTip = true;

        public SSymbolKnobController()
        {

        }

        /// <summary>
        /// The change kind is ignored; every kind of change simply repaints.
        /// </summary>
        void SendChangeType(ValueMinMaxRange.ChangeTypes changeType)
        {
            Invalidate();
        }

        /// <summary>
        /// When stream is false, the knob gets a fresh range and the default Silver, Gray and Gold
        /// colors. When stream is true, these fields are left untouched, so values already set on
        /// them are kept.
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                ValueMinMaxRange = new ValueMinMaxRange();                
                PropKnobColor = Color.Silver;
                PropScaleColor = Color.Gray;
                PropPointerColor= Color.Gold;
            }
                      
        }

        /// <summary>
        /// This is static, so only one knob at a time can be in a drag, and a press on another knob
        /// overwrites the state.
        /// </summary>
        static bool _CanMove = false;
        /// <summary>
        /// Holds the screen Y at press plus the percent at press, so during the drag percent =
        /// _CursorPos - current Y. Example: a press at Y 500 with percent 40 stores 540, and moving
        /// up to Y 480 gives 60, one percent per pixel.
        /// </summary>
        static int _CursorPos;

        /// <summary>
        /// Returns 1 for the size and cursor messages, the base result for messages not handled
        /// here, and 0 otherwise. The property messages call base first, so base entries and this
        /// knob's entries are combined.
        /// </summary>
        public override int Msg(int msg, object param)
        {
            int ret = 0;

            switch (msg)
            {
                case SMsg.MINIMUM_SIZE:
                    ((SMsgSize)param).Size = new Size(12, 12);
                    ret = 1;
                    break;

                case SMsg.DEFAULT_SIZE:
                    ((SMsgSize)param).Size = new Size(30, 30);
                    ret = 1;
                    break;

                case SMsg.RESIZE:
                    // We need to force a square rect size
                    Size increaseRect = (Size)param;
                    int max = increaseRect.Width;

                    if (Math.Abs(increaseRect.Width) < Math.Abs(increaseRect.Height))
                    {
                        max = increaseRect.Height;
                    }
                    Rect.Rectangle.Width += max;
                    Rect.Rectangle.Height = Rect.Rectangle.Width;
                    break;

                case SMsg.MOUSE_DOWN:
                    SMsgMouse mouseMsg = (SMsgMouse)param;
                    if (mouseMsg.Button == MouseButtons.Left)
                    {
                        // Only the left button starts a drag, and it uses the screen position from
                        // Cursor.Position rather than the message point.
                        Point cursorPos = Cursor.Position;
                        _CursorPos = cursorPos.Y + (int)Math.Round(ValueMinMaxRange.Percent);                        
                        _CanMove = true;
                        // The range is marked at press, and at release AddValueAction receives
                        // SymbolManager.ActionManager. A whole drag is therefore handed over once,
                        // not on every move.
                        ValueMinMaxRange.MarkValue();
                        SSymbolManager.MovePoint = mouseMsg.RelativePoint;
                        CallMsgCallback(SMsg.SELECT, null);                                             
                    }
                    break;

                case SMsg.MOUSE_MOVE:
                    mouseMsg = (SMsgMouse)param;
                    // Needs both a drag started by a left press and the left button still held.
                    if (_CanMove && mouseMsg.Button == MouseButtons.Left)
                    {                        
                        double newValue = _CursorPos - Cursor.Position.Y;
                        double oldValue = ValueMinMaxRange.Percent;
                        ValueMinMaxRange.Percent = newValue;
                        // Percent is read back after the assignment, so the tooltip appears only
                        // when the stored value actually changed. It is placed at the horizontal
                        // center of the symbol, 20 pixels above its bottom.
                        if (ShowToolTip && oldValue != ValueMinMaxRange.Percent)
                        {
                            Rectangle rect = GetRect;
                            SSymbolManager.ShowToolTip(this, ValueMinMaxRange.StringValue,
                                new Point(rect.Left + (rect.Width >> 1), rect.Bottom - 20), mouseMsg.PaintDevice, 1000);
                        }                        
                    }
                    break;

                case SMsg.MOUSE_UP:
                    // Any button release ends the drag, because the button is not checked here.
                    if (_CanMove)
                    {                        
                      ValueMinMaxRange.AddValueAction(SymbolManager.ActionManager);
                      _CanMove = false;
                    }
                    break;
              
                case SMsg.SET_VALUE:
                    // Assigning through the property moves the OnChange subscription to the new
                    // range. SendAllChangeTypes is then called on that range, and a null range
                    // skips the call.
                    ValueMinMaxRange = (ValueMinMaxRange)param;
                    if (_ValueMinMaxRange != null)
                    {
                        ValueMinMaxRange.SendAllChangeTypes();
                    }
                    break;

                case SMsg.GET_VALUE:                    
                    SMsgType<ValueMinMaxRange> valueMinMaxRangeMsg = (SMsgType<ValueMinMaxRange>)param;
                    valueMinMaxRangeMsg.Value = _ValueMinMaxRange;
                    break;

                case SMsg.GET_PROPERTYBAG:
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> getPropertyBagMsg = (SMsgType<ExpandablePropertyBag>)param;
                    ExpandablePropertyBag propertyBag = getPropertyBagMsg.Value;
                    // These names must match the string tests in GET_PROPERTY and SET_PROPERTY
                    // exactly; "Skin" maps to KnobType.
                    propertyBag.Properties.Add(new PropertySpec("Skin", typeof(KnobTypes)));                    
                    propertyBag.Properties.Add(new PropertySpec("Knob Color", typeof(Color)));
                    propertyBag.Properties.Add(new PropertySpec("Scale Color", typeof(Color)));                    
                    propertyBag.Properties.Add(new PropertySpec("Pointer Color", typeof(Color)));
                    propertyBag.Properties.Add(new PropertySpec("Show ToolTip", typeof(bool)));
                    break;

                case SMsg.GET_PROPERTY:
                    base.Msg(msg, param);
                    SMsgProperty propertyMsg = (SMsgProperty)param;
                    // Names not matched here are left to the base call above, which runs first.
                    if (propertyMsg.Name == "Skin")
                    {
                        propertyMsg.Value = KnobType;
                    }

                    else if (propertyMsg.Name == "Knob Color")
                    {
                        propertyMsg.Value = PropKnobColor;
                    }

                    else if (propertyMsg.Name == "Scale Color")
                    {
                        propertyMsg.Value = PropScaleColor;
                    }

                    else if (propertyMsg.Name == "Pointer Color")
                    {
                        propertyMsg.Value = PropPointerColor;
                    }

                    else if (propertyMsg.Name == "Show ToolTip")
                    {
                        propertyMsg.Value = ShowToolTip;
                    }
                    break;

                case SMsg.SET_PROPERTY:
                    base.Msg(msg, param);
                    propertyMsg = (SMsgProperty)param;
                    if (propertyMsg.Name == "Skin")
                    {
                        // Values are cast directly, so a value of the wrong type throws
                        // InvalidCastException.
                        KnobType = (KnobTypes)propertyMsg.Value;
                    }

                    else if (propertyMsg.Name == "Knob Color")
                    {
                        PropKnobColor = (Color)propertyMsg.Value;
                    }

                    else if (propertyMsg.Name == "Scale Color")
                    {
                        PropScaleColor = (Color)propertyMsg.Value;
                    }
                    else if (propertyMsg.Name == "Pointer Color")
                    {
                        PropPointerColor = (Color)propertyMsg.Value;
                    }

                    else if (propertyMsg.Name == "Show ToolTip")
                    {
                        ShowToolTip = (bool)propertyMsg.Value;
                    }
                    break;

                case SMsg.CURSOR:
                    SMsgCursor cursorMsg = (SMsgCursor)param;
                    // During a drag the cursor is left unchanged, yet 1 is still returned.
                    if (!_CanMove)
                    {
                        cursorMsg.Cursor = Cursors.Hand;
                    }
                    ret = 1;
                    break;

                default: ret = base.Msg(msg, param); break;
            }
            return ret;
        }

        /// <summary>
        /// Angles follow GDI+, measured in degrees clockwise from the positive x axis with y
        /// pointing down. The scale starts at 120 (lower left), sweeps 300 degrees over the top and
        /// ends at 60 (lower right), which leaves a 60-degree gap centered at the bottom.
        /// </summary>
        public override void Paint(PaintArgs e)
        {            
            base.Paint(e);            
            RectangleF rect = (RectangleF)Rect.Rectangle;            
            float width = rect.Width;
            // Percent 0 to 100 maps to a sweep of 0 to 300 degrees. For example, 50 percent gives
            // 150, ending at 270, straight up. The Deep branch's pie reuses this value unchanged.
            float sweepAnglePercent = (float)(300 * ValueMinMaxRange.Percent) / 100;
            float sweepAngle;

            double x, y, xOut, yOut;
            
            // Each entry draws one tick mark at its percent, and null draws none.
            double[] percentValues = ValueMinMaxRange.GetStepPercentValues();
            if (KnobType == KnobTypes.Flat)
            {
                // The inset equals half the pen width, so a stroke centered on the arc keeps its
                // outer edge on the symbol bounds. Example: width 36 gives a ratio of 2, a 4-pixel
                // pen and a rectangle inset 2 on each side.
                float widthRatio = width / 18;                
                rect = RectangleF.Inflate(Rect.Rectangle, -widthRatio, -widthRatio);
                using (Pen pen = new Pen(PropKnobColor, widthRatio * 2))
                {
                    // The full 300-degree track in the knob color is drawn first, and the value
                    // arc in the scale color is drawn over it.
                    e.Graphics.DrawArc(pen, rect.Left, rect.Top, rect.Width, rect.Height, 120, 300);
                }
                using (Pen pen = new Pen(PropScaleColor, widthRatio * 2))
                {
                    e.Graphics.DrawArc(pen, rect.Left, rect.Top, rect.Width, rect.Height, 120, sweepAnglePercent);
                }

                if (percentValues != null)
                {
                    using (Pen pen = new Pen(ControlPaint.Dark(PropScaleColor), width / 24))
                    {
                        // sweepAngle holds the radius here, not an angle.
                        sweepAngle = rect.Width / 2;
                        foreach (double percentValue in percentValues)
                        {
                            double percent = (double)percentValue;
                            sweepAnglePercent = (float)(300 * percent) / 100;
                            // Each tick runs from 1.15 to 0.9 of the radius. Both points go to
                            // Mathematics.Rotate with the tick angle in radians, then are shifted
                            // by rect.Left and rect.Top plus the radius, which is the center of
                            // the square rect. Example: radius 15 gives a tick from 17.25 to 13.5.
                            x = sweepAngle * 1.15;
                            y = 0;

                            xOut = x - (sweepAngle / 4);
                            yOut = 0;

                            Mathematics.Rotate(ref x, ref y, (sweepAnglePercent + 120) * (Math.PI / 180));
                            Mathematics.Rotate(ref xOut, ref yOut, (sweepAnglePercent + 120) * (Math.PI / 180));

                            e.Graphics.DrawLine(pen,
                                (float)x + rect.Left + sweepAngle,
                                (float)y + rect.Top + sweepAngle,
                                (float)xOut + rect.Left + sweepAngle,
                                (float)yOut + rect.Top + sweepAngle);
                        }
                    }
                }

                // The pointer runs from the rim at the value angle to the center, with round caps.
                using (Pen pen = new Pen(PropPointerColor, rect.Height / 8))
                {
                    sweepAngle = rect.Width / 2;
                    x = sweepAngle;
                    y = 0;
                    sweepAnglePercent = (float)(300 * ValueMinMaxRange.Percent) / 100;
                    Mathematics.Rotate(ref x, ref y, (sweepAnglePercent + 120) * (Math.PI / 180));

                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;

                    e.Graphics.DrawLine(pen, (float)x + rect.Left + sweepAngle,
                        (float)y + rect.Top + sweepAngle, rect.Left + sweepAngle, rect.Top + sweepAngle);
                }
            }

            else
            {                
                // A Transparent or Empty scale color skips the outer gradient disc. The disc
                // shades from the dark color at top-left to the plain color at bottom-right.
                if (PropScaleColor != Color.Transparent && PropScaleColor != Color.Empty)
                {
                    using (Brush brush = new LinearGradientBrush(rect,
                            ControlPaint.Dark(PropScaleColor), PropScaleColor, LinearGradientMode.ForwardDiagonal))
                    {
                        e.Graphics.FillEllipse(brush, rect);
                    }
                }

                // The pie in the pointer color fills an inset rect, and the knob face drawn next
                // is inset further, so only an outer ring of the pie stays visible. Example: width
                // 48 gives a 42-wide pie and a 34-wide face, leaving a 4-pixel ring.
                float inflate = -width / 16;
                rect = RectangleF.Inflate(Rect.Rectangle, inflate, inflate);

                using (Brush brush = new SolidBrush(PropPointerColor))
                {
                    e.Graphics.FillPie(brush, rect.Left, rect.Top, rect.Width, rect.Height, 120, sweepAnglePercent);
                }                

                inflate = -width / 12;
                rect = RectangleF.Inflate(rect, inflate, inflate);

                if (PropKnobColor != Color.Transparent && PropKnobColor != Color.Empty)
                {
                    using (Brush brush = new LinearGradientBrush(rect,
                            (PropKnobColor), ControlPaint.Dark(PropKnobColor), LinearGradientMode.ForwardDiagonal))
                    {
                        e.Graphics.FillEllipse(brush, rect);
                    }
                }

                if (percentValues != null)
                {
                    using (Pen pen = new Pen(ControlPaint.Dark(PropScaleColor), width / 24))
                    {
                        sweepAngle = rect.Width / 2;
                        foreach (double percentValue in percentValues)
                        {
                            double percent = (double)percentValue;
                            sweepAnglePercent = (float)(300 * percent) / 100;
                            // The radius is now the face radius, and ticks run from 1.35 to about
                            // 1.08 of it, outside the face over the ring. Example: face radius 17
                            // gives about 22.95 to 18.36.
                            x = sweepAngle * 1.35;
                            y = 0;

                            xOut = x - (sweepAngle / 3.7);
                            yOut = 0;

                            Mathematics.Rotate(ref x, ref y, (sweepAnglePercent + 120) * (Math.PI / 180));
                            Mathematics.Rotate(ref xOut, ref yOut, (sweepAnglePercent + 120) * (Math.PI / 180));

                            e.Graphics.DrawLine(pen, 
                                (float)x + rect.Left + sweepAngle, 
                                (float)y + rect.Top + sweepAngle, 
                                (float)xOut + rect.Left + sweepAngle, 
                                (float)yOut + rect.Top + sweepAngle);
                            
                        }
                    }
                }


                // Same pointer as in Flat, but measured on the face rect and drawn with a thinner
                // pen, a tenth of the face height.
                using (Pen pen = new Pen(PropPointerColor, rect.Height / 10f))
                {
                    sweepAngle = rect.Width / 2;
                    x = sweepAngle;
                    y = 0;
                    sweepAnglePercent = (float)(300 * ValueMinMaxRange.Percent) / 100;
                    Mathematics.Rotate(ref x, ref y, (sweepAnglePercent + 120) * (Math.PI / 180));

                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;

                    e.Graphics.DrawLine(pen, (float)x + rect.Left + sweepAngle,
                        (float)y + rect.Top + sweepAngle, rect.Left + sweepAngle, rect.Top + sweepAngle);
                }
            }
        }

        public override String ToString()
        {
            // Joins the name, the range's current Value and the symbol rectangle into one string.
            return " Name=" + this.Name + " Value: " + ValueMinMaxRange.Value + " " + GetRect;
        }
    }
}
