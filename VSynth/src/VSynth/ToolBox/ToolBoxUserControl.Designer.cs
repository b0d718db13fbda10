namespace VSynth.ToolBox
{
    partial class ToolBoxUserControl
    {
        private System.ComponentModel.IContainer components = null;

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
            this.symbolPanel = new SymbolLib.SymbolPanel();
            this.SuspendLayout();
            // 
            // symbolPanel
            // 
            this.symbolPanel.AutoScroll = true;
            this.symbolPanel.BackColor = System.Drawing.Color.White;
            this.symbolPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.symbolPanel.Location = new System.Drawing.Point(0, 0);
            this.symbolPanel.Name = "symbolPanel";
            this.symbolPanel.Size = new System.Drawing.Size(228, 390);
            this.symbolPanel.TabIndex = 0;
            this.symbolPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.symbolPanel_MouseMove);
            this.symbolPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.symbolPanel_MouseUp);
            this.symbolPanel.Resize += new System.EventHandler(this.symbolPanel_Resize);
            // 
            // ToolBoxUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.symbolPanel);
            this.Name = "ToolBoxUserControl";
            this.Size = new System.Drawing.Size(228, 390);
            this.ResumeLayout(false);
        }

        #endregion

        private SymbolLib.SymbolPanel symbolPanel;
    }
}
