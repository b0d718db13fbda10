/*
 * A panel bar meter that reads a live level from the sound module and draws it as a gradient bar,
 * either horizontal or vertical. Paint reads the field SoundId + "Value" of the paired struct
 * symbol and turns it into a percentage of Maximum. The first five sevenths of the bar show 0 to
 * 100 percent in the range colour, and the last two sevenths show overshoot in the out colour,
 * with a marker line drawn between them. Msg repaints on every timer tick, handles the
 * orientation, maximum and colour properties, and forwards moves and unhandled messages to
 * PanelWrapper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using VSynth;
using SymbolLib.Resources;

namespace SymbolLib
{
	public class PanelMeterSymbol : SSymbolRectFrame
    {
        /// <summary>
        /// The XML serializer skips the raw colour fields; the RangeColor and RangeOutColor wrapper
        /// properties below carry them instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color PropRangeColor;
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color PropRangeOutColor;
		
        #region xml
		/// <summary>
		/// The getter builds a new XmlColor wrapper on every call, and the setter keeps only the
		/// wrapped Color.
		/// </summary>
		public XmlClasses.XmlColor RangeColor
        {
            set
            {
                PropRangeColor = value.Color;
            }
            get
            {
				return new XmlClasses.XmlColor(PropRangeColor);
            }
        }
		
        public XmlClasses.XmlColor RangeOutColor
        {
            set
            {
                PropRangeOutColor = value.Color;
            }
            get
            {
				return new XmlClasses.XmlColor(PropRangeOutColor);
            }
        }
        #endregion
        
        public System.Windows.Forms.Orientation Orientation;
        
        /// <summary>
        /// Paint divides by this value, so with the default of 1 a field value of 1.0 reads as 100
        /// percent.
        /// </summary>
        private double _Maximum = 1;
        public double Maximum
        {
            set
            {
                // Setting the same value does nothing; of the new values, only 0.0 is rejected,
                // with an OverflowException.
                if( _Maximum != value)
                {
                    if( value == 0.0)
                        throw new OverflowException("Maximum has to be > 0");
                    else
                        _Maximum = value;
                }
            }
            get
            {
                return _Maximum;
            }
        }
                
        /// <summary>
        /// Finds the struct-side twin of this panel symbol through PanelWrapper; the result is null
        /// if that twin is not a StructMeterSymbol.
        /// </summary>
        public StructMeterSymbol StructMeterSymbol
        {
            get
            {
                return PanelWrapper.GetOtherStructSymbol(this) as StructMeterSymbol; 
            }
        }
        
        public PanelMeterSymbol() 
        {
        }
        
		/// <summary>
		/// Default size and colours are set only when the symbol is created fresh; a symbol loaded
		/// from a stream keeps its stored values.
		/// </summary>
		public override void Create(bool stream) 
		{
			base.Create(stream);

			if(stream == false)
			{
                ResizeTo(100, 18, false);
                PropRangeColor = System.Drawing.Color.Green;
                PropRangeOutColor = System.Drawing.Color.DarkRed;	
			}
		}

        public override void Paint(PaintArgs e)
        {
            base.Paint(e);

            // Drawing stays one pixel inside the frame on every side.
            System.Drawing.Rectangle rectack = Rect.Rectangle;
            rectack.Inflate(new Size(-1, -1));  // Symbol rect

			VSynth.Sound.SoundModule sound = PanelWrapper.GetSoundModule(this);
			// The field value times 100 gives a percentage. Without a sound module the meter draws
			// as empty.
			double value = sound != null ? sound.GetFieldDouble(this.StructMeterSymbol.SoundId + "Value") * 100.0 : 0.0;	// 100.0 max
                        
            // Example: a field value of 0.6 gives 60, and with Maximum 0.5 this becomes 120, which
            // is 20 percent into the overshoot zone.
            value /= _Maximum;

            System.Drawing.Rectangle rectval = rectack;
            // This is 5/7, the share of the bar length for the in-range zone; zone2 below is the
            // remaining 2/7.
            double compzone1 = 0.7142857142857142857142857142857142857143;		// 0 - 100%
            // Example: a bar 98 pixels long gives zone1 = 70.
            int zone1 = (int)((Orientation == Orientation.Horizontal ? rectval.Width : rectval.Height) * compzone1);
            
            if(Orientation == Orientation.Horizontal)
            {
                // Above 100 percent the in-range part is drawn full. Example: a value of 50 with
                // zone1 70 gives 35 pixels.
                rectval.Width = ((value <= 100.0) ? (int)Math.Round(zone1 * value / 100.0) : zone1);
                if(rectval.Width > 0)
                {
                    Rectangle wid = new Rectangle(rectval.X, rectval.Y, rectval.Width, rectval.Height);

                    Brush brush = new LinearGradientBrush(wid, ControlPaint.Light(this.PropRangeColor), this.PropRangeColor, LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(brush, wid);
                    brush.Dispose();
                }

                if(value > 100.0)
                {
                    double zone2 = 0.2857142857142857142857142857142857142857;

                    rectval.X = rectack.Left + zone1;
                    // Each extra 100 percent adds zone1 × 2/7 pixels. With zone1 70, a value of
                    // 120 gives round(70 × 0.2857 × 0.2) = 4 pixels, and the clamp below keeps the
                    // block inside the bar.
                    rectval.Width = (int)Math.Round(zone1 * zone2 * ((value - 100.0) / 100.0));
                    if(rectval.Width > 0)
                    {
                        if(rectval.Width > rectack.Width - zone1)
                            rectval.Width = rectack.Width - zone1;

                        Rectangle wid = new Rectangle(rectval.X, rectval.Y, rectval.Width, rectval.Height);

                        Brush brush = new LinearGradientBrush(wid, ControlPaint.Light(this.PropRangeOutColor), this.PropRangeOutColor, LinearGradientMode.Vertical);
                        e.Graphics.FillRectangle(brush, wid);
                        brush.Dispose();
                    }
                }

                {
                    Pen pen = new Pen(this.PropRangeOutColor);				
                    // The boundary marker is drawn on every paint, even at a value of zero.
                    e.Graphics.DrawLine(pen, rectack.Left + zone1, rectack.Top, rectack.Left + zone1, rectack.Bottom);
                    pen.Dispose();
                }
            }
            else
            {
                 // In vertical mode the bar fills upward from the bottom edge.
                 rectval.Height = ((value <= 100.0) ? (int)Math.Round(zone1 * value / 100.0) : zone1);
                 if(rectval.Height > 0)
                 {
                     // Y moves down by the unused height, so the filled part ends at the bottom.
                     rectval.Y += rectack.Height - rectval.Height;
                    
                    Rectangle hei = new Rectangle(rectval.X, rectval.Y, rectval.Width, rectval.Height);
                    
                    Brush brush = new LinearGradientBrush(hei, ControlPaint.Light(this.PropRangeColor), this.PropRangeColor, LinearGradientMode.Horizontal);	                    
                    e.Graphics.FillRectangle(brush, hei);	                   
	                brush.Dispose();
                 }
                 
                 if(value > 100.0)
                 {
                    double zone2 = 0.2857142857142857142857142857142857142857;
                    
	                rectval.Height = (int)Math.Round(zone1 * zone2 * ((value - 100.0) / 100.0));
	                if(rectval.Height > 0)
	                {
	                    if(rectval.Height > rectack.Height - zone1)
	                        rectval.Height = rectack.Height - zone1;
						
	                    // The overshoot block ends at Bottom - zone1, so it sits directly above
	                    // the in-range zone.
	                    rectval.Y = rectack.Bottom - zone1 - rectval.Height;
	                    Rectangle hei = new Rectangle(rectval.X, rectval.Y, rectval.Width, rectval.Height);
	                   
                        Brush brush = new LinearGradientBrush(hei, ControlPaint.Light(this.PropRangeOutColor), this.PropRangeOutColor, LinearGradientMode.Horizontal);	                    
                        e.Graphics.FillRectangle(brush, hei);	                   
	                    brush.Dispose();    
	                }
                 }
				
                 {
                    Pen pen = new Pen(this.PropRangeOutColor);				
                    // A horizontal marker line at the zone boundary.
                    e.Graphics.DrawLine(pen, rectack.Left, rectack.Bottom - zone1, rectack.Right, rectack.Bottom - zone1);
                    pen.Dispose();
                 }
            }
        }
		
		public override int Msg(int msg, object param)
		{
			int ret = 0;
			switch (msg)
			{				
			case SMsg.REMOVE_SYMBOL:
				{
                   // Stops the sound module from calling this symbol for timer repaints once the
                   // symbol is removed.
                   PanelWrapper.GetSoundModule(this).PaintSymbolsUnRegister(this); 
				}
				break;
				
			case SMsg.TIMER:
				{
					// Repainting on every tick makes the bar follow the live value.
					this.Invalidate();
				}
				break;
				
            case SMsg.MOVETO:
				// The move goes to the base class first and is then passed to PanelWrapper.
				base.Msg(msg, param);
                PanelWrapper.Msg(this, msg, param);
                break;

			case SMsg.MINIMUM_SIZE :
				{
					SMsgSize s = (SMsgSize)param;
                    // The minimum size is 12 × 6 along the bar's direction, swapped when the meter
                    // is vertical.
                    s.Size = Orientation == System.Windows.Forms.Orientation.Horizontal ? new Size() {Width = 12, Height = 6} : new Size() {Width = 6, Height = 12};
					ret = 1;
				}
				break;

			case SMsg.CREATE_TRACKER :
				((SMsgType<SSymbol>)param).Value = new SSymbolTrackerResize(this);
				break;

			case SMsgVSynth.GET_PROPERTIES_BAG :
				{
                    ExpandablePropertyBag p = (ExpandablePropertyBag)param;
					// Graphic is a nested bag; GET_PROPERTY below fills its value from the base
					// class's own property bag.
					p.Properties.Add(new PropBag.PropertySpec(VSynth.Resources.Strings.Graphic, typeof(ExpandablePropertyBag), VSynth.Resources.Strings.Panel));
					p.Properties.Add(new PropBag.PropertySpec("Range Color", typeof(System.Drawing.Color)));
					p.Properties.Add(new PropBag.PropertySpec("Range Out Color", typeof(System.Drawing.Color)));
				}
				break;

			case SMsg.GET_PROPERTYBAG :
				{
					SMsgType<ExpandablePropertyBag> p = (SMsgType<ExpandablePropertyBag>)param;

                    // The property grid for this symbol uses the bag of its struct twin, not a bag
                    // of its own.
                    p.Value = ((SSymbol)PanelWrapper.GetOtherStructSymbol(this)).GetPropertyBag();
				}
				break;

			case SMsg.GET_PROPERTY :
				{
					// The base class answers the common properties first, then the meter-specific
					// names below may overwrite p.Value.
					base.Msg(msg, param);

					SMsgProperty p = (SMsgProperty)param;
					if(p.Name == "Orientation")
                    {
                        p.Value = Orientation;
                    }
                    else if(p.Name == Resources.Strings.Maximum)
                    {
                        p.Value = Maximum;	 
                    }
                    else if (p.Name == VSynth.Resources.Strings.Graphic)
					{
						SMsgType<ExpandablePropertyBag> bag = new SMsgType<ExpandablePropertyBag>();
						base.Msg(SMsg.GET_PROPERTYBAG, bag);
						p.Value = bag.Value;
					}
					else if(p.Name == "Range Color")
                    {
                        p.Value = PropRangeColor;
                    }
                    else if(p.Name == "Range Out Color")
                    {
                        p.Value = PropRangeOutColor;
                    }
                }
				break;

			case SMsg.SET_PROPERTY :
				{
					base.Msg(msg, param);

					SMsgProperty p = (SMsgProperty)param;
					if(p.Name == "Orientation")
					{
						// The old and new areas are both invalidated, and width and height are
						// swapped, so the meter turns 90 degrees in place.
						this.Invalidate();
						this.Orientation = (System.Windows.Forms.Orientation)p.Value;
						int wid = Rect.Rectangle.Width;
						Rect.Rectangle.Width = Rect.Rectangle.Height;
						Rect.Rectangle.Height = wid;
						this.Invalidate();

						// Reselecting and updating the scroller follows the change in bounds.
						PanelWrapper.SelectThis(this);
						SymbolManager.UpdateScroller();
					}
					else if(p.Name == Resources.Strings.Maximum)
                    {
                        Maximum = (double)p.Value;	   
                    }
					else if(p.Name == "Range Color")
                    {
                        PropRangeColor = (System.Drawing.Color)p.Value;   
                    }
                    else if(p.Name == "Range Out Color")
                    {
                        PropRangeOutColor = (System.Drawing.Color)p.Value;   
                    }                       
                }
				break;

			default :
				// The base class handles the message first; a nonzero result from PanelWrapper
				// then replaces the base result.
				ret = base.Msg(msg, param);
			
                int panelWrapperRet = PanelWrapper.Msg(this, msg, param);
                if(panelWrapperRet != 0)
                    ret = panelWrapperRet;
                break;
			}

			return ret;
		}
	}
}
