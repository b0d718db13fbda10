/*
 * A Windows Forms window that logs MIDI messages in a grid, with the newest row on top. The
 * constructor builds the controls, keeps the given filter, aligns the numeric columns and empties
 * the grid. MIDIMessage turns each message into a row of hex bytes plus the filter's description,
 * and adds the row only when that description has text. The Clear menu item empties the grid,
 * which restarts numbering at 0. The On Top menu item switches whether the window stays above
 * other windows.
 */
namespace VSynth.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MIDI;

    /// <summary>
    /// Lists incoming messages with the newest at the top, numbered in arrival order since the last
    /// Clear.
    /// </summary>
    public class MIDIMonitorForm : Form
    {
        /// <summary>
        /// MIDIMessage calls this filter for every message, so it must be set before any message
        /// arrives. Because the field is public, replacing it changes the descriptions only for
        /// messages that arrive afterwards.
        /// </summary>
        public MessageFilter Filter;
        private IContainer components;
        private DataGridView dataGridView;
        private MenuStrip menuStrip;
        private ToolStripMenuItem optionsToolStripMenuItem;
        public ToolStripMenuItem SettingsOnTopToolStripMenuItem;
        private Panel panelClient;
        private ToolStripMenuItem clearToolStripMenuItem;
        private DataGridViewTextBoxColumn Index;
        private DataGridViewTextBoxColumn Status;
        private DataGridViewTextBoxColumn Data1;
        private DataGridViewTextBoxColumn Data2;
        private DataGridViewTextBoxColumn Description;

        #region Windows Forms Designer generated code

        #region Dispose

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Builds the controls and wires the Load, Clear and On Top handlers. Layout is suspended
        /// while the properties are set and resumed at the end, so the form is laid out once
        /// instead of after every change.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (MIDIMonitorForm));
            this.dataGridView = new DataGridView();
            this.menuStrip = new MenuStrip();
            this.optionsToolStripMenuItem = new ToolStripMenuItem();
            this.SettingsOnTopToolStripMenuItem = new ToolStripMenuItem();
            this.clearToolStripMenuItem = new ToolStripMenuItem();
            this.panelClient = new Panel();
            this.Index = new DataGridViewTextBoxColumn();
            this.Status = new DataGridViewTextBoxColumn();
            this.Data1 = new DataGridViewTextBoxColumn();
            this.Data2 = new DataGridViewTextBoxColumn();
            this.Description = new DataGridViewTextBoxColumn();
            ((ISupportInitialize) (this.dataGridView)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.panelClient.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.Anchor =
                ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)
                                  | AnchorStyles.Right)));
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[]
                                                   {
                                                       this.Index,
                                                       this.Status,
                                                       this.Data1,
                                                       this.Data2,
                                                       this.Description
                                                   });
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point,
                                                   ((Byte) (0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.Location = new Point(4, 4);
            this.dataGridView.Margin = new Padding(4);
            this.dataGridView.Name = "dataGridView";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point,
                                                   ((Byte) (0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point,
                                                   ((Byte) (0)));
            this.dataGridView.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView.RowTemplate.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 6.75F,
                                                                           FontStyle.Regular, GraphicsUnit.Point,
                                                                           ((Byte) (0)));
            this.dataGridView.RowTemplate.Height = 18;
            this.dataGridView.Size = new Size(616, 379);
            this.dataGridView.TabIndex = 1;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new ToolStripItem[] {this.optionsToolStripMenuItem, this.clearToolStripMenuItem});
            this.menuStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new Padding(8, 2, 0, 2);
            this.menuStrip.Size = new Size(620, 28);
            this.menuStrip.TabIndex = 12;
            this.menuStrip.Text = "menuStrip";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
                                                                     {this.SettingsOnTopToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new Size(74, 24);
            this.optionsToolStripMenuItem.Text = "&Settings";
            // 
            // SettingsOnTopToolStripMenuItem
            // 
            this.SettingsOnTopToolStripMenuItem.Checked = true;
            this.SettingsOnTopToolStripMenuItem.CheckState = CheckState.Checked;
            this.SettingsOnTopToolStripMenuItem.Name = "SettingsOnTopToolStripMenuItem";
            this.SettingsOnTopToolStripMenuItem.Size = new Size(127, 24);
            this.SettingsOnTopToolStripMenuItem.Text = "&On Top";
            this.SettingsOnTopToolStripMenuItem.Click += new EventHandler(this.SettingsOnTopToolStripMenuItem_Click);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new Size(55, 24);
            this.clearToolStripMenuItem.Text = "&Clear";
            this.clearToolStripMenuItem.Click += new EventHandler(this.buttonClear_Click);
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.dataGridView);
            this.panelClient.Dock = DockStyle.Fill;
            this.panelClient.Location = new Point(0, 28);
            this.panelClient.Margin = new Padding(4);
            this.panelClient.Name = "panelClient";
            this.panelClient.Size = new Size(620, 383);
            this.panelClient.TabIndex = 13;
            // 
            // Index
            // 
            this.Index.FillWeight = 58F;
            this.Index.HeaderText = "Nr";
            this.Index.MaxInputLength = 32;
            this.Index.Name = "Index";
            this.Index.ReadOnly = true;
            this.Index.Width = 46;
            // 
            // Status
            // 
            this.Status.HeaderText = "Status";
            this.Status.MaxInputLength = 3;
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.Resizable = DataGridViewTriState.False;
            this.Status.Width = 52;
            // 
            // Data1
            // 
            this.Data1.HeaderText = "Data1";
            this.Data1.MaxInputLength = 3;
            this.Data1.Name = "Data1";
            this.Data1.ReadOnly = true;
            this.Data1.Resizable = DataGridViewTriState.False;
            this.Data1.Width = 52;
            // 
            // Data2
            // 
            this.Data2.HeaderText = "Data2";
            this.Data2.MaxInputLength = 3;
            this.Data2.Name = "Data2";
            this.Data2.ReadOnly = true;
            this.Data2.Resizable = DataGridViewTriState.False;
            this.Data2.Width = 52;
            // 
            // Description
            // 
            this.Description.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            // 
            // MIDIMonitorForm
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(620, 411);
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((Icon) (resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4);
            this.Name = "MIDIMonitorForm";
            this.Text = "MIDIMonitorForm";
            this.TopMost = true;
            this.Load += new EventHandler(this.MIDIMonitorForm_Load);
            ((ISupportInitialize) (this.dataGridView)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.panelClient.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion

        #region Konstruktor

        /// <summary>
        /// The filter is only stored here and is not called until MIDIMessage runs.
        /// </summary>
        public MIDIMonitorForm(MessageFilter filter)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            this.Filter = filter;

            // Indices follow the AddRange order in InitializeComponent (Nr, Status, Data1, Data2),
            // so reordering columns there changes which one gets aligned.
            this.dataGridView.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dataGridView.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Starts from an empty grid so the first shown message is numbered 0.
            this.buttonClear_Click(null, EventArgs.Empty);
        }

        #endregion

        #region Form Events

        private void MIDIMonitorForm_Load(object sender, EventArgs e)
        {
        }

        #endregion

        #region MIDI

        /// <summary>
        /// Writes to the grid directly, so it must be called on the UI thread.
        /// </summary>
        public void MIDIMessage(int status, byte data1, byte data2, int voice)
        {
            // Nr is the row count before the insert: with 3 rows shown, the next message gets "3".
            // Bytes show as two hex digits, for example 144 becomes "90".
            string[] items =
                {
                    this.dataGridView.Rows.Count.ToString(),
                    status.ToString("X2"),
                    data1.ToString("X2"),
                    data2.ToString("X2"),
                    this.Filter.GetMessage(status, data1, data2)
                };

            // Messages the filter gives no text for are dropped and use up no number.
            if ((items[4] != null) && (items[4] != string.Empty))
            {
                // Inserting at index 0 pushes older rows down. Their Nr cells keep the text they
                // were given, so the numbers shown still reflect arrival order.
                this.dataGridView.Rows.Insert(0, items);
            }
        }

        #endregion

        #region menuMIDIMonitor

        private void buttonClear_Click(object sender, EventArgs e)
        {
            // After this the row count is 0, so the next accepted message is numbered 0.
            this.dataGridView.Rows.Clear();
        }

        #endregion

        #region Menu Settings

        // Die Einstellungen werden umgesetzt
        private void SettingsOnTopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item does not toggle itself, so its check is flipped here and TopMost follows
            // it. Both start out true.
            this.SettingsOnTopToolStripMenuItem.Checked = !this.SettingsOnTopToolStripMenuItem.Checked;
            this.TopMost = this.SettingsOnTopToolStripMenuItem.Checked;
        }

        #endregion
    }
}
