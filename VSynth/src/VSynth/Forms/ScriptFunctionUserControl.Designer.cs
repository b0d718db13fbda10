using System;
using System.Windows.Forms;

namespace VSynth.Forms
{
  partial class ScriptFunctionUserControl : BaseLib.BaseUserControl
  {
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.labelFunction = new System.Windows.Forms.Label();
      this.textBoxFunction = new System.Windows.Forms.TextBox();
      this.groupBoxRange = new System.Windows.Forms.GroupBox();
      this.labelTo = new System.Windows.Forms.Label();
      this.textBoxTo = new System.Windows.Forms.TextBox();
      this.labelFrom = new System.Windows.Forms.Label();
      this.textBoxFrom = new System.Windows.Forms.TextBox();
      this.groupBoxRange.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelFunction
      // 
      this.labelFunction.AutoSize = true;
      this.labelFunction.Location = new System.Drawing.Point(6, 90);
      this.labelFunction.Name = "labelFunction";
      this.labelFunction.Size = new System.Drawing.Size(30, 13);
      this.labelFunction.TabIndex = 0;
      this.labelFunction.Text = "f(x) =";
      // 
      // textBoxFunction
      // 
      this.textBoxFunction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxFunction.Location = new System.Drawing.Point(40, 86);
      this.textBoxFunction.Name = "textBoxFunction";
      this.textBoxFunction.Size = new System.Drawing.Size(257, 20);
      this.textBoxFunction.TabIndex = 1;
      // 
      // groupBoxRange
      // 
      this.groupBoxRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxRange.Controls.Add(this.labelTo);
      this.groupBoxRange.Controls.Add(this.textBoxTo);
      this.groupBoxRange.Controls.Add(this.labelFrom);
      this.groupBoxRange.Controls.Add(this.textBoxFrom);
      this.groupBoxRange.Location = new System.Drawing.Point(9, 4);
      this.groupBoxRange.Name = "groupBoxRange";
      this.groupBoxRange.Size = new System.Drawing.Size(288, 71);
      this.groupBoxRange.TabIndex = 2;
      this.groupBoxRange.TabStop = false;
      this.groupBoxRange.Text = "Range";
      // 
      // labelTo
      // 
      this.labelTo.AutoSize = true;
      this.labelTo.Location = new System.Drawing.Point(6, 49);
      this.labelTo.Name = "labelTo";
      this.labelTo.Size = new System.Drawing.Size(23, 13);
      this.labelTo.TabIndex = 2;
      this.labelTo.Text = "To:";
      // 
      // textBoxTo
      // 
      this.textBoxTo.Location = new System.Drawing.Point(42, 45);
      this.textBoxTo.Name = "textBoxTo";
      this.textBoxTo.Size = new System.Drawing.Size(125, 20);
      this.textBoxTo.TabIndex = 3;
      // 
      // labelFrom
      // 
      this.labelFrom.AutoSize = true;
      this.labelFrom.Location = new System.Drawing.Point(6, 23);
      this.labelFrom.Name = "labelFrom";
      this.labelFrom.Size = new System.Drawing.Size(33, 13);
      this.labelFrom.TabIndex = 0;
      this.labelFrom.Text = "From:";
      // 
      // textBoxFrom
      // 
      this.textBoxFrom.Location = new System.Drawing.Point(42, 19);
      this.textBoxFrom.Name = "textBoxFrom";
      this.textBoxFrom.Size = new System.Drawing.Size(125, 20);
      this.textBoxFrom.TabIndex = 1;
      // 
      // ScriptFunctionUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.groupBoxRange);
      this.Controls.Add(this.textBoxFunction);
      this.Controls.Add(this.labelFunction);
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "ScriptFunctionUserControl";
      this.Padding = new System.Windows.Forms.Padding(4, 5, 4, 3);
      this.Size = new System.Drawing.Size(306, 116);
      this.groupBoxRange.ResumeLayout(false);
      this.groupBoxRange.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelFunction;
    private System.Windows.Forms.GroupBox groupBoxRange;
    private System.Windows.Forms.Label labelTo;
    private System.Windows.Forms.Label labelFrom;
    public System.Windows.Forms.TextBox textBoxFunction;
    public System.Windows.Forms.TextBox textBoxTo;
    public System.Windows.Forms.TextBox textBoxFrom;
  }
}
