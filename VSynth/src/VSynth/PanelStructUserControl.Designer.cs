namespace VSynth {
    partial class PanelStructUserControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.PanelPanel = new SymbolLib.SymbolControlManagerRubberBand(new SymbolLib.PanelSymbolManager());
            this.StructPanel = new SymbolLib.SymbolControlManagerRubberBand(new SymbolLib.StructSymbolManager());
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer.Panel1.Controls.Add(this.PanelPanel);
            this.splitContainer.Panel1.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer.Panel2.Controls.Add(this.StructPanel);
            this.splitContainer.Panel2.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.splitContainer.Size = new System.Drawing.Size(580, 373);
            this.splitContainer.SplitterDistance = 159;
            this.splitContainer.SplitterWidth = 3;
            this.splitContainer.TabIndex = 0;
            // 
            // PanelPanel
            // 
            this.PanelPanel.AllowDrop = true;
            this.PanelPanel.AutoScroll = true;
            this.PanelPanel.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.PanelPanel.BackColor = System.Drawing.Color.DimGray;
            this.PanelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelPanel.Location = new System.Drawing.Point(1, 2);
            this.PanelPanel.Margin = new System.Windows.Forms.Padding(0);
            this.PanelPanel.Name = "PanelPanel";
            this.PanelPanel.Size = new System.Drawing.Size(578, 155);
            this.PanelPanel.TabIndex = 0;
            this.PanelPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanelPanel_MouseDown);
            this.PanelPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.PanelPanel_DragDrop);
            this.PanelPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.PanelPanel_DragEnter);
            // 
            // StructPanel
            // 
            this.StructPanel.AllowDrop = true;
            this.StructPanel.AutoScroll = true;
            this.StructPanel.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.StructPanel.BackColor = System.Drawing.SystemColors.Window;
            this.StructPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StructPanel.Location = new System.Drawing.Point(1, 2);
            this.StructPanel.Margin = new System.Windows.Forms.Padding(0);
            this.StructPanel.Name = "StructPanel";
            this.StructPanel.Size = new System.Drawing.Size(578, 207);
            this.StructPanel.TabIndex = 1;
            this.StructPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanelStruct_MouseDown);
            this.StructPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.PanelStruct_DragDrop);
            this.StructPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.PanelStruct_DragEnter);
            // 
            // PanelStructUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "PanelStructUserControl";
            this.Size = new System.Drawing.Size(580, 373);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public SymbolLib.SymbolControlManagerRubberBand PanelPanel;
        public SymbolLib.SymbolControlManagerRubberBand StructPanel;
        public System.Windows.Forms.SplitContainer splitContainer;
    }
}
