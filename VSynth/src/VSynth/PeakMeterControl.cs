/*
 * Status-strip item that shows a level as text and as a bar. Setting Value or FormatString
 * refreshes the text, and OnPaint draws a green bar for 0 to 100 and a red overflow bar past 100.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace VSynth
{
    /// <summary>
    ///Status strip peakmeter control with progress-bar looking
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.StatusStrip)]
    [DesignerCategory("code")]
    public class PeakMeterControl : ToolStripStatusLabel
    {
        public const string DefaultFormat = "{0:0}%";

        private double _Value;
        /// <summary>
        /// Assigning this public field directly skips UpdateText, so the shown text changes only on
        /// the next Value or FormatString change.
        /// </summary>
        public string _FormatString = DefaultFormat;

        public PeakMeterControl()
        {
            this.AutoSize = false;
            UpdateText();
        }

        private void UpdateText()
        {
            this.Text = String.Format(_FormatString, this.Value);
        }

        /// <summary>
        ///Get or set peakmeter-like format text
        /// </summary>
        public string FormatString
        {
            get
            {
                return _FormatString;
            }

            set
            {
                if (_FormatString != value)
                {
                    _FormatString = value;
                    UpdateText();
                }
            }
        }

        /// <summary>
        ///Get or set value
        /// </summary>
        public double Value
        {
            get
            {
                return _Value;
            }

            set
            {
                if (_Value != value)
                {
                    // NaN or anything above 9999 is stored as 9999 and shown as "Undefined", which
                    // makes OnPaint draw both bars at full width.
                    if (double.IsNaN(value) | value > 9999.0d)
                    {
                        //Display error
                        _Value = 9999;
                        this.Text = "Undefined";
                    }
                    else
                    {
                        _Value = value;
                        UpdateText();
                    }
                }
            }
        }

        /// <summary>
        ///Paint it
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rc = Rectangle.FromLTRB(0, 0, this.Width - 1, this.Height - 1);
            e.Graphics.DrawRectangle(SystemPens.WindowFrame, rc);
            rc.Inflate(-1, -1);
            rc.Height += 1;

            if (rc.Height == 0 || rc.Width == 0)
                return;
            // The first 75% of the inner width stands for 0 to 100, e.g. an inner width of 100
            // gives MaxWidth 75.
            int MaxWidth = (int)(rc.Width * 0.75);

            //GreenBar
            Rectangle rc2 = rc;
            // The green width grows with the value and stops at MaxWidth, e.g. Value 40 with
            // MaxWidth 75 gives 30.
            rc2.Width = _Value > 100 ? MaxWidth : (int)Math.Round(MaxWidth * _Value / 100.0);
            if (rc2.Width > 0)
            {
                using (Brush aBrush = new LinearGradientBrush(rc2, ControlPaint.LightLight(ActiveLinkColor), ActiveLinkColor, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(aBrush, rc2);
                }
            }

            //RedBar
            rc2.X = MaxWidth;
            // Past 100 the red bar grows at the same scale, e.g. Value 120 with MaxWidth 75 gives
            // 15; at 100 or below the width is not positive and nothing is drawn.
            rc2.Width = (int)Math.Round(MaxWidth * (_Value - 100.0) / 100.0);
            if (rc2.Width > 0)
            {
                // The red bar is clipped to the remaining quarter, e.g. Value 150 gives 38, cut to
                // 25 when the inner width is 100.
                if (rc2.Width > rc.Width - MaxWidth)
                    rc2.Width = rc.Width - MaxWidth;
                using (Brush aBrush = new LinearGradientBrush(rc2, ControlPaint.LightLight(LinkColor), LinkColor, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(aBrush, rc2);
                }
            }

            //Divider
            e.Graphics.DrawLine(Pens.Black, MaxWidth, 1, MaxWidth, this.Bounds.Height - 2);

            base.OnPaint(e);
        }
    }

}
