/*
 * A small Windows Forms control with a numeric box for choosing a volume range from 1 to 400. The
 * constructor loads the starting value and GetIntValue reads it back as an int.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

namespace VSynth.Sound
{
	public class VolumeRangeUserControl : BaseLib.BaseUserControl
	{
		private System.ComponentModel.IContainer components = null;
		private Label labelRange;
		private NumericUpDown numericUpDownRange;
		private Label labelHelper;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			this.labelRange = new System.Windows.Forms.Label();
			this.numericUpDownRange = new System.Windows.Forms.NumericUpDown();
			this.labelHelper = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRange)).BeginInit();
			this.SuspendLayout();
			// 
			// labelRange
			// 
			this.labelRange.AutoSize = true;
			this.labelRange.Location = new System.Drawing.Point(10, 11);
			this.labelRange.Name = "labelRange";
			this.labelRange.Size = new System.Drawing.Size(54, 17);
			this.labelRange.TabIndex = 0;
			this.labelRange.Text = "Range:";
			// 
			// numericUpDownRange
			// 
			this.numericUpDownRange.Location = new System.Drawing.Point(72, 9);
			this.numericUpDownRange.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
			this.numericUpDownRange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownRange.Name = "numericUpDownRange";
			this.numericUpDownRange.Size = new System.Drawing.Size(71, 22);
			this.numericUpDownRange.TabIndex = 1;
			this.numericUpDownRange.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// labelHelper
			// 
			this.labelHelper.AutoSize = true;
			this.labelHelper.Location = new System.Drawing.Point(153, 11);
			this.labelHelper.Name = "labelHelper";
			this.labelHelper.Size = new System.Drawing.Size(63, 17);
			this.labelHelper.TabIndex = 2;
			this.labelHelper.Text = "(1 - 400)";
			// 
			// VolumeRangeUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.labelHelper);
			this.Controls.Add(this.numericUpDownRange);
			this.Controls.Add(this.labelRange);
			this.Name = "VolumeRangeUserControl";
			this.Size = new System.Drawing.Size(270, 40);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRange)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		public VolumeRangeUserControl(int value)
		{
			InitializeComponent();
			Text = "Volume Range";
			// A value outside 1 to 400 makes NumericUpDown throw ArgumentOutOfRangeException.
			this.numericUpDownRange.Value = value;
		}

		public int GetIntValue()
		{
			return Decimal.ToInt32(numericUpDownRange.Value);
		}
	}
}
