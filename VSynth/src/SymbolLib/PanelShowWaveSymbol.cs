/*
 * Draws a live waveform inside a panel symbol, over an optional dashed grid, and lets the user set
 * its colours, grid size, scale and normalisation. The panel is paired with a StructShowWaveSymbol
 * that it creates on request, and it reaches that symbol and the sound module through
 * PanelWrapper. When the user opens the panel, OnCallbackData is registered on the sound module
 * under a name that the struct symbol supplies; closing or removing the panel clears it. Each
 * callback copies the samples into _PaintData and asks for an Invalidate. Paint draws those
 * samples and then reopens the gate for the next copy, so at most one buffer is waiting to be
 * drawn.
 */
namespace SymbolLib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using BaseLib;
    using PropBag;
    using Utilities;
    using VSynth;
    using VSynth.Sound;
    using VSynth.Resources;
    using XmlClasses;

    /// <summary>
    /// VSynth - PanelShowWaveSymbol.cs - Visulisation for StructShowWaveSymbol
    /// </summary>
    /// <exclude />
    public class PanelShowWaveSymbol : SSymbolText
    {
        #region DefaultGridSize
        /// <summary>
        /// Grid divisions used both as the field's start value and as the default shown in the
        /// property bag.
        /// </summary>
        const int _DefaultGridSize = 3;
        #endregion

        #region Scale
        /// <summary>
        /// Vertical gain applied to the samples when Normalize is off. A value of 1 maps a sample
        /// of ±1.0 to the panel's top or bottom edge.
        /// </summary>
        public double Scale = 1;
        #endregion

        #region GridColor
        /// <summary>
        /// The colour used at run time. It is excluded from XML, and the GridColor wrapper below
        /// carries it instead.
        /// </summary>
        [XmlIgnore]
        public Color PropGridColor = Color.Gray;

        /// <summary>
        /// XML form of PropGridColor. Each get builds a new XmlColor, and set copies the colour
        /// back into the field.
        /// </summary>
        public XmlColor GridColor
        {
            get
            {
                return new XmlColor(PropGridColor);
            }
            set
            {
                PropGridColor = value.Color;
            }
        }
        #endregion

        #region LineColor
        /// <summary>
        /// The pen colour for the waveform, excluded from XML in favour of the LineColor wrapper.
        /// </summary>
        [XmlIgnore]
        public Color PropLineColor = Color.Black;

        /// <summary>
        /// XML form of PropLineColor. It works the same way as GridColor.
        /// </summary>
        public XmlColor LineColor
        {
            get
            {
                return new XmlColor(PropLineColor);
            }
            set
            {
                PropLineColor = value.Color;
            }
        }
        #endregion

        #region GridSize
        /// <summary>
        /// Grid divisions. Zero turns the grid off in Paint.
        /// </summary>
        int _GridSize = _DefaultGridSize;

        /// <exception cref="OverflowException"></exception>
        public int GridSize
        {
            get
            {
                return _GridSize;
            }
            // Setting the current value again does nothing. A negative value throws before the
            // field changes, so _GridSize always stays zero or higher.
            set
            {
                if (value != _GridSize)
                {
                    if (value < 0)
                        throw new OverflowException("GridSize has to be zero or higher");
                    _GridSize = value;
                }
            }
        }
        #endregion

        #region Normalize
        public bool Normalize = false;
        #endregion

        #region StructShowWaveSymbol
        /// <summary>
        /// Looks up the paired struct symbol on each access. It is null if the other symbol is not
        /// a StructShowWaveSymbol.
        /// </summary>
        StructShowWaveSymbol StructShowWaveSymbol
        {
            get
            {
                return PanelWrapper.GetOtherStructSymbol(this) as StructShowWaveSymbol;
            }
        }
        #endregion

        #region SetCallbackFunction
        /// <summary>
        /// Registers the wave callback on the sound module when add is true, and clears it
        /// otherwise. The field name comes from the struct symbol. If no sound module is found,
        /// nothing happens, but a missing struct symbol would throw on s.
        /// </summary>
        void SetCallbackFunction(bool add)
        {
            var s = StructShowWaveSymbol;
            var st = s.GetCallbackFunctionString(true);
            SoundModule sb = PanelWrapper.GetSoundModule(this);
            if (sb != null)
            {
                if (add)
                {
                    sb.SetField(st, new Action<double[]>(OnCallbackData), true);
                }
                else
                {
                    sb.SetField(st, null);
                }
            }
        }
        #endregion

        #region OnCallbackData
        /// <summary>
        /// Gate between the data callback and Paint. It is volatile so that a write on one thread
        /// is seen by the other. It is false while a copied buffer is waiting to be drawn.
        /// </summary>
        volatile bool _CanPaint = true;

        /// <summary>
        /// Called with each block of samples. While a buffer is still waiting to be drawn, new
        /// blocks are dropped. Otherwise the buffer is reallocated only when the length changes,
        /// the samples are copied, and a repaint is queued through the sound module's BeginInvoke.
        /// </summary>
        void OnCallbackData(double[] data)
        {
            if (_CanPaint)
            {
                if (_PaintData == null || (_PaintData != null && _PaintData.Length != data.Length))
                    _PaintData = new double[data.Length];
                // The gate closes before the copy, so further callbacks skip until Paint sets it
                // back to true.
                _CanPaint = false;
                Array.Copy(data, _PaintData, data.Length);
                // take all other function to the Panel aus
                PanelWrapper.GetSoundModule(this).BeginInvoke(InvalidateInvoker);
            }
        }
        #endregion

        public PanelShowWaveSymbol()
        {
        }

        #region _InvalidateInvoker
        System.Windows.Forms.MethodInvoker InvalidateInvoker;
        #endregion

        /// <summary>
        /// On a fresh creation (stream false), sets the default frame and back colours and a size
        /// of 120 by 80. A symbol loaded from a stream keeps its stored values.
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                PropTopLeftColor = Color.Black;
                PropBottomRightColor = Color.Black;
                PropBackColor = Color.DarkGray;

                // set size by default value
                Resize(120, 80, false);
            }
            // Set on every Create, loaded or new, because this private delegate field is not
            // restored by XML serialization. OnCallbackData needs it to queue the repaint.
            InvalidateInvoker = Invalidate;
        }

        #region _PaintData
        double[] _PaintData = null;
        #endregion

        #region Paint
        /// <summary>
        /// Draws the base symbol, then the grid, then a polyline with one segment per pixel column.
        /// If no data has arrived yet, only the base and grid are drawn, and the gate stays as it
        /// was.
        /// </summary>
        public override void Paint(PaintArgs e)
        {
            base.Paint(e);
            var CurRect = ClientRectangle;
            if (GridSize > 0 && !XmlColor.IsTransparentOrEmpty(PropGridColor))
            {
                const DashStyle CurDash = DashStyle.Dash;
                GraphicHelper.PaintHorizontalGrid(e.Graphics, PropGridColor, CurRect, GridSize, CurDash);
                GraphicHelper.PaintVerticalGrid(e.Graphics, PropGridColor, CurRect, GridSize, CurDash);
            }
            // draw the line
            if (_PaintData != null)
            {
                // Saves the current clip and narrows it to the client rectangle, so that large
                // sample values cannot draw outside the panel. The saved clip is restored after
                // drawing.
                var clip = e.Graphics.Clip;
                using (Region CurRegion = clip.Clone())
                {
                    CurRegion.Intersect(CurRect);
                    e.Graphics.Clip = CurRegion;
                    using (Pen CurPen = new Pen(PropLineColor))
                    {
                        // Half the height in whole pixels. For a height of 80, halfHeight is 40
                        // and Middle is Top + 40, so a sample of 0.5 at Scale 1 is drawn 20 pixels
                        // above the middle.
                        float halfHeight = CurRect.Height >> 1;
                        float scale = halfHeight;
                        // With Normalize on, the buffer itself is rescaled in place and Scale is
                        // ignored. With it off, Scale multiplies the pixel gain.
                        if (Normalize)
                            Mathematics.Normalize(ref _PaintData, 1);
                        else
                            scale *= (float)Scale;
                        float Middle = CurRect.Top + halfHeight;
                        //-- First pixel
                        var pX = CurRect.Left;
                        var pY = Middle - (float)_PaintData[0] * scale;
                        // A NaN or infinite start point, or one whose size is over 0xFFFFFF,
                        // becomes the absolute y of 0. This keeps GDI+ from getting unusable
                        // coordinates.
                        if (float.IsNaN(pY))
                            pY = 0;
                        if (float.IsInfinity(pY) || Math.Abs(pY) > 0xFFFFFF)
                            pY = 0;

                        int width = CurRect.Width;
                        //-- All other
                        for (int CurPixel = 0; CurPixel < width; CurPixel++)
                        {
                            // Picks a sample by integer scaling, so every column reads a sample
                            // and extra samples are skipped. For 512 samples across 120 pixels,
                            // column 60 reads index 512*60/120 = 256.
                            float y = (float)_PaintData[_PaintData.Length * CurPixel / width] * scale;
                            if (float.IsNaN(y))
                                y = 0;
                            // Bad values are reset to 0 here, which puts the point on the middle
                            // line, unlike the start point above.
                            if (float.IsInfinity(y) || Math.Abs(y) > 0xFFFFFF)
                                y = 0;
                            var x = CurRect.Left + CurPixel;
                            var yy = Middle - y;
                            e.Graphics.DrawLine(CurPen, pX, pY, x, yy);
                            pX = x;
                            pY = yy;
                        }
                    }
                    e.Graphics.Clip = clip;
                }
                // Reopens the gate so that the next callback block is copied.
                _CanPaint = true;
            }
        }
        #endregion

        #region Msg
        /// <summary>
        /// Handles panel messages. Messages this class does not handle go first to the base class,
        /// and then to PanelWrapper, whose non-zero result wins.
        /// </summary>
        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
                // Creates the paired struct symbol as a fresh symbol (not from a stream) and
                // reports success with 1.
                case SMsgVSynth.CREATE_OTHER_SYMBOL:
                    var getSSymbol = (SMsgType<SSymbol>)param;
                    getSSymbol.Value = new StructShowWaveSymbol();
                    getSSymbol.Value.Create(false);
                    result = 1;
                    break;
                case SMsgVSynth.GET_PROPERTIES_BAG:
                    result = base.Msg(msg, param);
                    var bag = (PropertyBag)param;
                    bag.Properties.Add(new PropertySpec(Strings.Graphic, typeof(ExpandablePropertyBag), Strings.Panel));
                    bag.Properties.Add(new PropertySpec("GridColor", typeof(Color)));
                    bag.Properties.Add(new PropertySpec("GridSize", typeof(int), string.Empty, "Set Grid Size", _DefaultGridSize));
                    bag.Properties.Add(new PropertySpec("LineColor", typeof(Color)));
                    bag.Properties.Add(new PropertySpec("Normalize", typeof(bool), SymbolLib.Resources.Strings.Values, "Normalize the whole Waveform", false));
                    // Scale is marked read-only while Normalize is on, because Paint ignores Scale
                    // in that case.
                    PropertySpec spec = new PropertySpec("Scale", typeof(double), SymbolLib.Resources.Strings.Values, "Scale (multiplicator) the Waveform", false);
                    // if normalize then scale is read-only
                    if (Normalize)
                        spec.Attributes = new Attribute[]{ ReadOnlyAttribute.Yes };
                    bag.Properties.Add(spec);
                    break;
                case SMsg.GET_PROPERTYBAG:
                    var getPropertyBag = (SMsgType<ExpandablePropertyBag>)param;
                    // Gives the property bag of the paired struct symbol, not this panel's own
                    // bag.
                    getPropertyBag.Value = PanelWrapper.GetOtherStructSymbol(this).GetPropertyBag();
                    break;
                case SMsg.MINIMUM_SIZE:
                    var createMinSizeMsg1 = ((SMsgSize)param);
                    // Smallest size for a resize, in the same units as Resize(120, 80).
                    createMinSizeMsg1.Size = new Size(12, 8);
                    result = 1;
                    break;
                case SMsg.DEFAULT_SIZE:
                    var createDefaultSizeMsg = ((SMsgSize)param);
                    // The default size is the panel's current size.
                    createDefaultSizeMsg.Size = Size;
                    result = 1;
                    break;
                case SMsg.CREATE_TRACKER:
                    var tracker = new SSymbolTrackerResize(this);
                    ((SMsgType<SSymbol>)param).Value = tracker;
                    break;
                case SMsg.USER_OPEN:
                    // Hooks the wave data while the panel is open for the user. Close and remove
                    // both unhook it.
                    SetCallbackFunction(true);
                    break;
                case SMsg.USER_CLOSE:
                case SMsg.REMOVE_SYMBOL:
                    SetCallbackFunction(false);
                    break;
                case SMsg.GET_PROPERTY:
                    base.Msg(msg, param);
                    var get = (SMsgProperty)param;
                    // The Graphic entry asks the base class directly, so it gets the base property
                    // bag, not the struct bag returned by this class's GET_PROPERTYBAG case.
                    if (get.Name == Strings.Graphic)
                    {
                        var expandableBag = new SMsgType<ExpandablePropertyBag>();
                        base.Msg(SMsg.GET_PROPERTYBAG, expandableBag);
                        get.Value = expandableBag.Value;
                    } else if (get.Name == "GridColor")
                    {
                        get.Value = PropGridColor;
                    } else if (get.Name == "GridSize")
                    {
                        get.Value = GridSize;
                    } else if (get.Name == "LineColor")
                    {
                        get.Value = PropLineColor;
                    } else if (get.Name == "Normalize")
                    {
                        get.Value = Normalize;
                    } else if (get.Name == "Scale")
                    {
                        get.Value = Scale;
                    }
                    break;
                case SMsg.SET_PROPERTY:
                    base.Msg(msg, param);
                    var set = (SMsgProperty)param;
                    if (set.Name == "GridColor")
                    {
                        PropGridColor = (Color)set.Value;
                    }
                    else if (set.Name == "GridSize")
                    {
                        // Goes through the GridSize setter, so a negative value from the property
                        // grid throws OverflowException.
                        GridSize = (int)set.Value;
                    }
                    else if (set.Name == "LineColor")
                    {
                        PropLineColor = (Color)set.Value;
                    }
                    else if (set.Name == "Normalize")
                    {
                        Normalize = (bool)set.Value;
                    }
                    else if (set.Name == "Scale")
                    {
                        Scale = (double)set.Value;
                    }
                    break;
                default:
                    result = base.Msg(msg, param);
                    {
                        //-- Try to Send/convert to/from outsided StructSymbol
                        int res = PanelWrapper.Msg(this, msg, param);
                        if (res != 0)
                        {
                            result = res;
                        }
                    }
                    break;
            }
            return result;
        }
        #endregion
    }
}
