/*
 * Edits a private copy of a wave table shown in a picture box. Left-button strokes write clamped
 * values into the copy through SetSample, and the Function button compiles a formula from a dialog
 * and fills the copy through Generate. Both paths invalidate the picture, and the paint handler
 * resamples the table to one value per pixel column and draws it over a dashed grid. _LastIndex
 * and _LastValue carry the previous point of a stroke from one mouse event to the next. The
 * function parameter object is written back only after the range and the formula have been parsed
 * and compiled.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SymbolLib
{
    /// <summary>
    /// Editor of the wave table of the wave generator: the table is drawn with the left mouse
    /// button (top = 1, middle = 0, bottom = -1) or filled from a formula f(x) over a range. It
    /// works on a copy, so the table passed in stays unchanged until the caller takes SampleData.
    /// </summary>
    public class GeneratorPaintUserControl : BaseLib.BaseUserControl
    {
        double[] _Samples;
        VSynth.Forms.ScriptFunctionUserControl.ScriptFunctionParameter _FunctionParameter;
        /// <summary>
        /// -1 means the stroke has no previous point yet, so SetSample starts from the current
        /// point instead of interpolating.
        /// </summary>
        int _LastIndex = -1;
        double _LastValue;

        private Panel panelTop;
        private Button buttonFunction;
        private PictureBox pictureBoxWave;

        public double[] SampleData { get { return _Samples; } }

        public GeneratorPaintUserControl(double[] samples, VSynth.Forms.ScriptFunctionUserControl.ScriptFunctionParameter scriptFunctionParameter)
        {
            InitializeComponent();
            Text = "Wave";
            FormBorderStyle = FormBorderStyle.Sizable;
            FormMinimumSize = new Size(200, 160);
            // SampleData hands out this array itself, so the caller gets the edited copy without a
            // further clone.
            _Samples = (double[])samples.Clone();
            // Kept by reference: buttonFunction_Click writes the accepted range and formula into
            // it, so the caller sees the last values that worked.
            _FunctionParameter = scriptFunctionParameter;
        }

        /// <summary>
        /// Sets the sample under the mouse; the samples between the last point of the stroke and
        /// this one are interpolated, so a fast stroke leaves no gaps.
        /// </summary>
        void SetSample(Point point)
        {
            Rectangle rect = pictureBoxWave.ClientRectangle;
            // A zero width would divide by zero in the index, and a height below 3 makes offset 0,
            // which turns the value into an infinity or NaN.
            if (rect.Width < 1 || rect.Height < 3)
                return;
            // Clamped because a held button keeps sending moves outside the picture. Example: 256
            // samples, width 512, X = 100 gives 100 * 256 / 512 = 50.
            int index = Math.Max(0, Math.Min(_Samples.Length - 1, point.X * _Samples.Length / rect.Width));
            // Example: height 201 gives offset 100, so row 0 is 1, row 100 is 0, row 200 is -1,
            // and row 150 is (100 - 150) / 100 = -0.5.
            int offset = (rect.Height - 1) >> 1;
            double value = Math.Max(-1d, Math.Min(1d, (offset - point.Y) / (double)offset));
            if (_LastIndex == -1)
            {
                _LastIndex = index;
                _LastValue = value;
            }
            // Example: last point index 10 with value 0 and new point index 14 with value 1 give
            // count 4, and indexes 10..14 get 0, 0.25, 0.5, 0.75 and 1. The walk runs in either
            // direction, and count 0 writes just the one sample without dividing.
            int count = Math.Abs(index - _LastIndex);
            for (int n = 0; n <= count; n++)
            {
                int i = index > _LastIndex ? _LastIndex + n : _LastIndex - n;
                _Samples[i] = count == 0 ? value : _LastValue + (value - _LastValue) * n / count;
            }
            _LastIndex = index;
            _LastValue = value;
            pictureBoxWave.Invalidate();
        }

        /// <summary>
        /// Fills the table with f(x), x running from RangeFrom to RangeTo (exclusive) over the
        /// samples; values are limited to -1..1.
        /// </summary>
        void Generate(ScriptFunction.IFunction function, double from, double to)
        {
            for (int i = 0; i < _Samples.Length; i++)
            {
                // i / Length never reaches 1, so x stays below to. Example: 4 samples from 0 to 1
                // use x = 0, 0.25, 0.5 and 0.75.
                double value = function.val(from + (to - from) * i / _Samples.Length);
                // Math.Max and Math.Min pass NaN through, so it is mapped to 0 here, while
                // infinities are clamped to ±1.
                _Samples[i] = double.IsNaN(value) ? 0d : Math.Max(-1d, Math.Min(1d, value));
            }
            pictureBoxWave.Invalidate();
        }

        private void buttonFunction_Click(object sender, EventArgs e)
        {
            VSynth.Forms.ScriptFunctionUserControl page = new VSynth.Forms.ScriptFunctionUserControl(_FunctionParameter);
            using (VSynth.FormUserControl form = new VSynth.FormUserControl(page))
            {
                // Cancel leaves both the table and the function parameter unchanged.
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // Both numbers are parsed and the formula compiled before anything is written
                    // back, so a bad entry only shows its message and changes nothing.
                    double from = Utilities.Mathematics.SetDouble(page.textBoxFrom.Text, "Range From");
                    double to = Utilities.Mathematics.SetDouble(page.textBoxTo.Text, "Range To");
                    ScriptFunction.IFunction function = new ScriptFunction.FunctionGenerate().Generate(page.textBoxFunction.Text);
                    _FunctionParameter.RangeFrom = from;
                    _FunctionParameter.RangeTo = to;
                    _FunctionParameter.Function = page.textBoxFunction.Text;
                    Generate(function, from, to);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void pictureBoxWave_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Dropping the previous point keeps a new stroke from being joined to the end of
                // the last one.
                _LastIndex = -1;
                SetSample(e.Location);
            }
        }

        private void pictureBoxWave_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                SetSample(e.Location);
        }

        private void pictureBoxWave_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = pictureBoxWave.ClientRectangle;
            // DrawLines needs at least two points, hence the width of 2 here against 1 in
            // SetSample.
            if (rect.Width < 2 || rect.Height < 3)
                return;
            Utilities.GraphicHelper.PaintHorizontalGrid(e.Graphics, Color.LightGray, rect, 4, DashStyle.Dash);
            Utilities.GraphicHelper.PaintVerticalGrid(e.Graphics, Color.LightGray, rect, 4, DashStyle.Dash);
            // One value per pixel column, read the way the generator reads the table.
            double[] converted = VSynth.ISoundGenerator.ConvertTo(_Samples, rect.Width);
            // Same mapping as SetSample, so the line is drawn where the mouse put it: 1 lands on
            // row 0 and -1 on row 2 * offset.
            int offset = (rect.Height - 1) >> 1;
            Point[] points = new Point[rect.Width];
            for (int x = 0; x < rect.Width; x++)
                points[x] = new Point(x, offset - (int)Math.Round(converted[x] * offset));
            using (Pen pen = new Pen(Color.DarkBlue, 2))
                e.Graphics.DrawLines(pen, points);
        }

        #region Component Designer generated code
        /// <summary>
        /// panelTop is docked at the top and the picture fills the rest; the click, paint and mouse
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonFunction = new System.Windows.Forms.Button();
            this.pictureBoxWave = new System.Windows.Forms.PictureBox();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWave)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonFunction
            // 
            this.buttonFunction.Location = new System.Drawing.Point(0, 3);
            this.buttonFunction.Name = "buttonFunction";
            this.buttonFunction.Size = new System.Drawing.Size(90, 23);
            this.buttonFunction.TabIndex = 0;
            this.buttonFunction.Text = "&Function...";
            this.buttonFunction.UseVisualStyleBackColor = true;
            this.buttonFunction.Click += new System.EventHandler(this.buttonFunction_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.buttonFunction);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(4, 4);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(392, 30);
            this.panelTop.TabIndex = 0;
            // 
            // pictureBoxWave
            // 
            this.pictureBoxWave.BackColor = System.Drawing.Color.White;
            this.pictureBoxWave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxWave.Cursor = System.Windows.Forms.Cursors.Cross;
            this.pictureBoxWave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxWave.Location = new System.Drawing.Point(4, 34);
            this.pictureBoxWave.Name = "pictureBoxWave";
            this.pictureBoxWave.Size = new System.Drawing.Size(392, 202);
            this.pictureBoxWave.TabIndex = 1;
            this.pictureBoxWave.TabStop = false;
            this.pictureBoxWave.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxWave_Paint);
            this.pictureBoxWave.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxWave_MouseDown);
            this.pictureBoxWave.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxWave_MouseMove);
            // 
            // GeneratorPaintUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxWave);
            this.Controls.Add(this.panelTop);
            this.Name = "GeneratorPaintUserControl";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(400, 240);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWave)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
