/*
 * Drop-down run by a Windows Forms editor service that lists "True" at index 0 and "False" at
 * index 1. SetValue selects an entry from the item's Visible flag, a click closes the drop-down,
 * and the editor then reads IsTrue.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SymbolLib
{
    /// <summary>
    /// Drop-down of SymbolTrueFalseDesignEditor: a True/False list; a click picks the value and
    /// closes the drop-down.
    /// </summary>
    [System.ComponentModel.DesignerCategory("code")]
    public class SymbolTrueFalseDesignUserControl : System.Windows.Forms.UserControl
    {
        IWindowsFormsEditorService _WindowsFormsEditorService;
        private ListBox listBox;

        public SymbolTrueFalseDesignUserControl(IWindowsFormsEditorService edSvc)
        {
            InitializeComponent();
            _WindowsFormsEditorService = edSvc;
        }

        /// <summary>
        /// True when "True" is selected.
        /// </summary>
        public bool IsTrue
        {
            get { return listBox.SelectedIndex == 0; }
        }

        public void SetValue(SymbolTrueFalseDesignItem item)
        {
            // Visible true selects index 0, the one IsTrue tests for.
            listBox.SelectedIndex = item.Visible ? 0 : 1;
        }

        private void listBox_Click(object sender, EventArgs e)
        {
            // The list changes its selection before Click is raised, so IsTrue already reflects
            // the clicked entry when the drop-down closes.
            _WindowsFormsEditorService.CloseDropDown();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.listBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox.FormattingEnabled = true;
            this.listBox.IntegralHeight = false;
            this.listBox.Items.AddRange(new object[] {
            true.ToString(),
            false.ToString()});
            this.listBox.Name = "listBox";
            this.listBox.TabIndex = 0;
            this.listBox.Click += new System.EventHandler(this.listBox_Click);
            // 
            // SymbolTrueFalseDesignUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBox);
            this.Name = "SymbolTrueFalseDesignUserControl";
            this.Size = new System.Drawing.Size(120, 30);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
