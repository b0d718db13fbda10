/*
 * A horizontal value bar control that fills from the left in proportion to
 * ValueMinMaxRange.Percent and shows the range's StringValue centred on top. Dragging with the
 * left mouse button turns the pointer's x position into a percent. That raises OnValueChange, and
 * the range's own VALUE change notification triggers a repaint. The derived centre variant fills
 * the whole bar with gradients that are lightest at the value position.
 */
using SymbolLib;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using XmlClasses;
using WaveMidiLib;
using System.Drawing.Drawing2D;

namespace VSynth
{
    [System.ComponentModel.DesignerCategory("code")]
    public class ValueSliderControl : Control
    {
        public Color PercentColor
        {
            get { return _PercentColor; }
            set
            {
                if (value != _PercentColor)
                {
                    _PercentColor = value;
                    Invalidate();
                }
            }
        }
        public Color BorderColor
        {
            get { return _BorderColor; }
            set
            {
                if (value != _BorderColor)
                {
                    _BorderColor = value;
                    Invalidate();
                }
            }
        }

        protected Color _PercentColor = Color.DarkSeaGreen;

        private Color _BorderColor = Color.Black;

        /// <summary>
        /// Raised after every mouse-driven update, including repeated ones during a drag, but not
        /// when code sets the range directly.
        /// </summary>
        public EventHandler OnValueChange;

        public ValueMinMaxRange ValueMinMaxRange;

        /// <summary>
        /// True between a left-button press and the next button release, so mouse moves only change
        /// the value while dragging.
        /// </summary>
        bool _CanMove;

        public ValueSliderControl()
        {
            this.Name = "VolumeSliderControl";
            this.Size = new Size(96, 16);

            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            ValueMinMaxRange = new ValueMinMaxRange();

            // Subscribing here means any change to the range's value, whether from code or the
            // mouse, repaints the bar.
            ValueMinMaxRange.OnChange += Change;
        }

        private void Change(ValueMinMaxRange.ChangeTypes changeType)
        {
            if (changeType == ValueMinMaxRange.ChangeTypes.VALUE)
            {
                this.Invalidate();
            }
        }
        protected virtual void DrawBrush(PaintEventArgs e, Rectangle clientRect)
        {

            Rectangle drawRect = clientRect;
            // The fill width is a share of the inner width, for example 94 pixels at 50 percent
            // gives 47. A width of zero or less skips the fill.
            drawRect.Width = (int)Math.Round(((clientRect.Width * ValueMinMaxRange.Percent) / 100));
            if (drawRect.Width > 0)
            {
                using (Brush percentBrush = new LinearGradientBrush(drawRect,
                    this._PercentColor, ControlPaint.Dark(this._PercentColor, 0.1f), LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(percentBrush, drawRect);
                }
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // FromLTRB gives a width of Width - 1, so the outline covers pixels 0 through Width -
            // 1.
            Rectangle drawRect = Rectangle.FromLTRB(0, 0, Width - 1, Height - 1);

            using (Pen pen = new Pen(this._BorderColor))
            {
                e.Graphics.DrawRectangle(pen, drawRect);
                // Shrinking by one and then growing the size by one leaves the inner area at
                // pixels 1 through Width - 2. That is 94 pixels wide for the default 96, exactly
                // inside the border.
                drawRect.Inflate(-1, -1);
                drawRect.Width += 1;
                drawRect.Height += 1;

                this.DrawBrush(e, drawRect);

                using (Brush textBrush = new SolidBrush(this.ForeColor))
                {
                    using (StringFormat format = new StringFormat())
                    {
                        format.LineAlignment = StringAlignment.Center;
                        format.Alignment = StringAlignment.Center;

                        e.Graphics.DrawString(ValueMinMaxRange.StringValue, this.Font, textBrush, drawRect, format);
                    }
                }
            }
        }
        void SetValueFromMouse(int pos)
        {
            // This is the inverse of the inner area mapping. For Width 96, x 1 gives 0, x 48 gives
            // 100 * 47 / 94 = 50, and x 95 gives 100.
            ValueMinMaxRange.Percent = (100.0 * (pos - 1)) / (Width - 2);
            if (OnValueChange != null)
                OnValueChange(this, EventArgs.Empty);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _CanMove = true;
                SetValueFromMouse(e.X);
                // Clears the hand cursor shown on hover while a drag is in progress.
                Cursor = null;
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_CanMove == true)
            {
                SetValueFromMouse(e.X);
            }
            else
            {
                Cursor = Cursors.Hand;
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.Cursor = null;
            // Any button release ends the drag, not only the left one.
            _CanMove = false;
            base.OnMouseUp(e);
        }
    }
    
    /// <summary>
    /// Instead of an empty remainder, it paints the whole inner area with two horizontal gradients
    /// that meet at the value position.
    /// </summary>
    public class ValueCenterSliderControl : ValueSliderControl
    {
       
        protected override void DrawBrush(PaintEventArgs e, Rectangle clientRect)
        {

            Rectangle drawRect = clientRect;
            drawRect.Width = (int)Math.Round(((clientRect.Width * ValueMinMaxRange.Percent) / 100));
            if (drawRect.Width > 0)
            {
                // The left part runs from the darker shade up to the plain colour at the value
                // edge.
                using (Brush percentBrush = new LinearGradientBrush(drawRect,
                    ControlPaint.Dark(this._PercentColor, 0.1f), 
                    this._PercentColor, LinearGradientMode.Horizontal))
                {
                    e.Graphics.FillRectangle(percentBrush, drawRect);
                }
            }

            // The second part starts where the first ends and extends to the right edge of the
            // inner area.
            drawRect.X = drawRect.Right;
            drawRect.Width = clientRect.Right - drawRect.Left;

            if (drawRect.Width > 0)
            {
                using (LinearGradientBrush percentBrush = new LinearGradientBrush(drawRect,
                  this._PercentColor, ControlPaint.Dark(this._PercentColor, 0.1f), LinearGradientMode.Horizontal))
                {
                    // Mirroring the dark-to-light gradient makes the right part start at the plain
                    // colour, so both parts meet at their lightest point.
                    percentBrush.WrapMode = WrapMode.TileFlipX;
                    e.Graphics.FillRectangle(percentBrush, drawRect);
                }
            }
        }
    }
}
