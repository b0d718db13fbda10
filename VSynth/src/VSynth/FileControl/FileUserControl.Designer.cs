namespace VSynth.FileControl
{
  partial class FileUserControl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileUserControl));
      this.treeView = new System.Windows.Forms.TreeView();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.OpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.CutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.CopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.PasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.DeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.NewFolderRootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.AddFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.UpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.DownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ShowParentFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panel1 = new System.Windows.Forms.Panel();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.contextMenuStrip.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // treeView
      // 
      this.treeView.AllowDrop = true;
      this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.treeView.HideSelection = false;
      this.treeView.HotTracking = true;
      this.treeView.Indent = 19;
      this.treeView.LabelEdit = true;
      this.treeView.LineColor = System.Drawing.Color.Gray;
      this.treeView.Location = new System.Drawing.Point(0, 0);
      this.treeView.Margin = new System.Windows.Forms.Padding(1);
      this.treeView.Name = "treeView";
      this.treeView.Size = new System.Drawing.Size(187, 295);
      this.treeView.StateImageList = this.imageList;
      this.treeView.TabIndex = 0;
      this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
      this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
      this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
      this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
      this.treeView.Enter += new System.EventHandler(this.FileTreeView_Enter);
      this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.FileTreeView_DragDrop);
      this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
      this.treeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseMove);
      this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.FileTreeView_DragEnter);
      this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
      this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
      this.treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.FileTreeView_BeforeSelect);
      this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
      this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.FileTreeView_ItemDrag);
      this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
      this.treeView.MouseLeave += new System.EventHandler(this.treeView_MouseLeave);
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "filesImage.gif");
      this.imageList.Images.SetKeyName(1, "folderImage.gif");
      this.imageList.Images.SetKeyName(2, "folderOpenImage.gif");
      this.imageList.Images.SetKeyName(3, "recentFilesImage.png");
      this.imageList.Images.SetKeyName(4, "App.ico");
      this.imageList.Images.SetKeyName(5, "macroImage.ico");
      this.imageList.Images.SetKeyName(6, "MultiSound.ico");
      this.imageList.Images.SetKeyName(7, "MIDIImage.png");
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenToolStripMenuItem,
            this.toolStripSeparator1,
            this.CutToolStripMenuItem,
            this.CopyToolStripMenuItem,
            this.PasteToolStripMenuItem,
            this.DeleteToolStripMenuItem,
            this.toolStripSeparator5,
            this.NewFolderRootToolStripMenuItem,
            this.AddFilesToolStripMenuItem,
            this.toolStripSeparator2,
            this.UpToolStripMenuItem,
            this.DownToolStripMenuItem,
            this.toolStripSeparator3,
            this.EditToolStripMenuItem,
            this.ShowParentFolderToolStripMenuItem});
      this.contextMenuStrip.Name = "contextMenuStrip";
      this.contextMenuStrip.Size = new System.Drawing.Size(177, 270);
      // 
      // OpenToolStripMenuItem
      // 
      this.OpenToolStripMenuItem.Image = global::VSynth.Properties.Resources.openImage;
      this.OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
      this.OpenToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
      this.OpenToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.OpenToolStripMenuItem.Text = "&Open";
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(173, 6);
      // 
      // CutToolStripMenuItem
      // 
      this.CutToolStripMenuItem.Image = global::VSynth.Properties.Resources.cutImage;
      this.CutToolStripMenuItem.Name = "CutToolStripMenuItem";
      this.CutToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X;
      this.CutToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.CutToolStripMenuItem.Text = "Cut";
      // 
      // CopyToolStripMenuItem
      // 
      this.CopyToolStripMenuItem.Image = global::VSynth.Properties.Resources.copyImage;
      this.CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
      this.CopyToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
      this.CopyToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.CopyToolStripMenuItem.Text = "Copy";
      // 
      // PasteToolStripMenuItem
      // 
      this.PasteToolStripMenuItem.Image = global::VSynth.Properties.Resources.pasteImage;
      this.PasteToolStripMenuItem.Name = "PasteToolStripMenuItem";
      this.PasteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
      this.PasteToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.PasteToolStripMenuItem.Text = "Insert";
      // 
      // DeleteToolStripMenuItem
      // 
      this.DeleteToolStripMenuItem.Image = global::VSynth.Properties.Resources.deleteImage;
      this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
      this.DeleteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.DeleteToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.DeleteToolStripMenuItem.Text = "Delete";
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(173, 6);
      // 
      // NewFolderRootToolStripMenuItem
      // 
      this.NewFolderRootToolStripMenuItem.Image = global::VSynth.Properties.Resources.folderNewImage;
      this.NewFolderRootToolStripMenuItem.Name = "NewFolderRootToolStripMenuItem";
      this.NewFolderRootToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.NewFolderRootToolStripMenuItem.Text = "New Folder";
      // 
      // AddFilesToolStripMenuItem
      // 
      this.AddFilesToolStripMenuItem.Name = "AddFilesToolStripMenuItem";
      this.AddFilesToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.AddFilesToolStripMenuItem.Text = "Add Files";
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(173, 6);
      // 
      // UpToolStripMenuItem
      // 
      this.UpToolStripMenuItem.Image = global::VSynth.Properties.Resources.upImage;
      this.UpToolStripMenuItem.Name = "UpToolStripMenuItem";
      this.UpToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up;
      this.UpToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.UpToolStripMenuItem.Text = "Up";
      // 
      // DownToolStripMenuItem
      // 
      this.DownToolStripMenuItem.Image = global::VSynth.Properties.Resources.downImage;
      this.DownToolStripMenuItem.Name = "DownToolStripMenuItem";
      this.DownToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down;
      this.DownToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.DownToolStripMenuItem.Text = "Down";
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(173, 6);
      // 
      // EditToolStripMenuItem
      // 
      this.EditToolStripMenuItem.Image = global::VSynth.Properties.Resources.pencilImage;
      this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
      this.EditToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.EditToolStripMenuItem.Text = "Edit";
      // 
      // ShowParentFolderToolStripMenuItem
      // 
      this.ShowParentFolderToolStripMenuItem.Name = "ShowParentFolderToolStripMenuItem";
      this.ShowParentFolderToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
      this.ShowParentFolderToolStripMenuItem.Text = "Open Parent Folder";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.pictureBox);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
      this.panel1.Size = new System.Drawing.Size(187, 82);
      this.panel1.TabIndex = 1;
      // 
      // pictureBox
      // 
      this.pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBox.Location = new System.Drawing.Point(0, 2);
      this.pictureBox.Margin = new System.Windows.Forms.Padding(0);
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.Size = new System.Drawing.Size(187, 80);
      this.pictureBox.TabIndex = 1;
      this.pictureBox.TabStop = false;
      // 
      // splitContainer
      // 
      this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.splitContainer.Location = new System.Drawing.Point(0, 0);
      this.splitContainer.Name = "splitContainer";
      this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainer.Panel1.Controls.Add(this.treeView);
      this.splitContainer.Panel2.Controls.Add(this.panel1);
      this.splitContainer.Size = new System.Drawing.Size(187, 380);
      this.splitContainer.SplitterDistance = 295;
      this.splitContainer.SplitterWidth = 3;
      this.splitContainer.TabIndex = 2;
      // 
      // FileUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer);
      this.Margin = new System.Windows.Forms.Padding(2);
      this.Name = "FileUserControl";
      this.Size = new System.Drawing.Size(187, 380);
      this.Load += new System.EventHandler(this.FileUserControl_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FileUserControl_HelpRequested);
      this.contextMenuStrip.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      this.splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem AddFilesToolStripMenuItem;
    public System.Windows.Forms.TreeView treeView;
    private System.Windows.Forms.ToolStripMenuItem OpenToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.SplitContainer splitContainer;
    private System.Windows.Forms.PictureBox pictureBox;
    private System.Windows.Forms.ToolStripMenuItem ShowParentFolderToolStripMenuItem;
  }
}
