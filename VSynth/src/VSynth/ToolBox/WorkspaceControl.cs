/*
 * Hosts a tab control with Files, Record and Toolbox pages, each filled by its own user control.
 * The constructor adds a painted start icon as the Record tab image, and Load selects every tab
 * once before settling on Files. Entering Files moves focus into the file control, while switching
 * to any other tab passes null to the main form's receiver.
 */
namespace VSynth.ToolBox
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Utilities;
    using VSynth.FileControl;
    using VSynth.Record;

    public class WorkspaceControl : UserControl
    {
        private IContainer components;
        private ImageList imageList;
        private TabPage tabPageFiles;
        private TabPage tabPageModules;
        private TabControl tabControl;
        private ToolBoxUserControl toolBoxUserControl1;
        /// <summary>
        /// Public so other code can reach the file and record controls directly.
        /// </summary>
        public FileUserControl FileUserControl;
        private TabPage tabPageRecord;
        public RecordUserControl RecordUserControl;

        #region Konstruktor

        public WorkspaceControl()
        {
            this.InitializeComponent();
            this.tabPageFiles.Enter += new EventHandler(this.tabPageFiles_Enter);
            this.imageList.Images.Add(GraphicPaint.PaintStart(new Size(15, 15)));
            // Count minus 1 picks the image just added, the last one in the list.
            this.tabPageRecord.ImageIndex = this.imageList.Images.Count - 1;
        }

        #endregion

        private void WorkspaceForm_Load(object sender, EventArgs e)
        {
            // Each page is selected in turn so it is shown once; Files is then chosen as the
            // visible start tab.
            foreach (TabPage tab in this.tabControl.TabPages)
            {
                this.tabControl.SelectedTab = tab;
            }
            this.tabControl.SelectedTab = this.tabPageFiles;
        }

        #region Focus Control

        private void FileUserControl_Focus()
        {
            this.FileUserControl.Focus();
        }

        #endregion

        #region Tab Pages

        private void tabPageFiles_Enter(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                // Posting the focus call defers it until the tab switch has finished, so the
                // switch does not take focus back.
                this.BeginInvoke(new MethodInvoker(this.FileUserControl_Focus));
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only leaving Files clears the receiver; selecting Files itself is handled by its
            // Enter event instead.
            if (!this.DesignMode && (this.tabControl.SelectedTab != this.tabPageFiles))
            {
                Program.MainForm.ActionGUIWrapper.SetReceiver(null, false);
            }
        }

        private void WorkspaceForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Global.ShowHelp(this, "workspace.htm");
        }

        #endregion

        #region Windows Forms Designer generated code

        #region Dispose

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkspaceControl));
            this.imageList = new ImageList(this.components);
            this.tabPageFiles = new TabPage();
            this.FileUserControl = new FileUserControl();
            this.tabPageModules = new TabPage();
            this.toolBoxUserControl1 = new ToolBoxUserControl();
            this.tabControl = new TabControl();
            this.tabPageRecord = new TabPage();
            this.RecordUserControl = new RecordUserControl();
            this.tabPageFiles.SuspendLayout();
            this.tabPageModules.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageRecord.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer) (resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            // 
            // tabPageFiles
            // 
            this.tabPageFiles.Controls.Add(this.FileUserControl);
            this.tabPageFiles.ImageIndex = 1;
            this.tabPageFiles.Location = new Point(4, 23);
            this.tabPageFiles.Margin = new Padding(2);
            this.tabPageFiles.Name = "tabPageFiles";
            this.tabPageFiles.Padding = new Padding(2);
            this.tabPageFiles.Size = new Size(234, 396);
            this.tabPageFiles.TabIndex = 1;
            this.tabPageFiles.Text = "Files";
            this.tabPageFiles.UseVisualStyleBackColor = true;
            // 
            // fileUserControl
            // 
            this.FileUserControl.Dock = DockStyle.Fill;
            this.FileUserControl.Location = new Point(2, 2);
            this.FileUserControl.Margin = new Padding(2);
            this.FileUserControl.Name = "FileUserControl";
            this.FileUserControl.Size = new Size(230, 392);
            this.FileUserControl.TabIndex = 0;
            // 
            // tabPageModules
            // 
            this.tabPageModules.Controls.Add(this.toolBoxUserControl1);
            this.tabPageModules.ImageIndex = 0;
            this.tabPageModules.Location = new Point(4, 23);
            this.tabPageModules.Name = "tabPageModules";
            this.tabPageModules.Padding = new Padding(3);
            this.tabPageModules.Size = new Size(234, 396);
            this.tabPageModules.TabIndex = 0;
            this.tabPageModules.Text = "Toolbox";
            this.tabPageModules.UseVisualStyleBackColor = true;
            // 
            // toolBoxUserControl1
            // 
            this.toolBoxUserControl1.Dock = DockStyle.Fill;
            this.toolBoxUserControl1.Location = new Point(3, 3);
            this.toolBoxUserControl1.Name = "toolBoxUserControl1";
            this.toolBoxUserControl1.Size = new Size(228, 390);
            this.toolBoxUserControl1.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageFiles);
            this.tabControl.Controls.Add(this.tabPageRecord);
            this.tabControl.Controls.Add(this.tabPageModules);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.ItemSize = new Size(63, 19);
            this.tabControl.Location = new Point(2, 2);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(242, 423);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageRecord
            // 
            this.tabPageRecord.Controls.Add(this.RecordUserControl);
            this.tabPageRecord.Location = new Point(4, 23);
            this.tabPageRecord.Name = "tabPageRecord";
            this.tabPageRecord.Size = new Size(234, 396);
            this.tabPageRecord.TabIndex = 2;
            this.tabPageRecord.Text = "Record";
            this.tabPageRecord.UseVisualStyleBackColor = true;
            // 
            // RecordUserControl
            // 
            this.RecordUserControl.Dock = DockStyle.Fill;
            this.RecordUserControl.Location = new Point(0, 0);
            this.RecordUserControl.Name = "RecordUserControl";
            this.RecordUserControl.Size = new Size(234, 396);
            this.RecordUserControl.TabIndex = 1;
            // 
            // WorkspaceControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
                                 ((Byte) (0)));
            this.Name = "WorkspaceControl";
            this.Padding = new Padding(2);
            this.Size = new Size(246, 427);
            this.Load += new EventHandler(this.WorkspaceForm_Load);
            this.HelpRequested += new HelpEventHandler(this.WorkspaceForm_HelpRequested);
            this.tabPageFiles.ResumeLayout(false);
            this.tabPageModules.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageRecord.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
