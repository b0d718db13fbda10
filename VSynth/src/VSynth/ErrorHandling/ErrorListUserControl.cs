/*
 * Shows the application's recorded error items in a list inside a sizable box with a close button.
 * Selecting an entry enables the report button. That button, or a double-click on the list, opens
 * FormShowSendMessage filled with the chosen item's exception.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using ApiWrapper;
using System.ComponentModel;
using System.Drawing;

namespace VSynth.ErrorHandling
{
    public class ErrorListUserControl : BaseLib.BaseUserControl
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private ListBox listBox;
        private Button buttonSend;

        public ErrorListUserControl()
        {
            InitializeComponent();
            Text = "Error List";
            // GetHicon creates a native icon handle that Icon.FromHandle does not own. It is
            // released with DestroyIcon when the control's handle is destroyed.
            Icon = Icon.FromHandle(Properties.Resources.errorListImage.GetHicon());
            Buttons = BaseLib.ButtonTypes.Close;
            FormMinimumSize = new System.Drawing.Size(200, 160);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;

            // The list is filled once from Program.ListErrorMessages, so errors added later do not
            // appear in an open list.
            foreach (Program.ErrorItem item in Program.ListErrorMessages)
                listBox.Items.Add(item);
            if (listBox.Items.Count > 0)
                listBox.SelectedIndex = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            listBox = new ListBox();
            buttonSend = new Button();
            SuspendLayout();
            // 
            // listBox
            // 
            listBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listBox.FormattingEnabled = true;
            listBox.IntegralHeight = false;
            listBox.Location = new System.Drawing.Point(0, 5);
            listBox.Name = "listBox";
            listBox.Size = new System.Drawing.Size(254, 173);
            listBox.TabIndex = 2;
            listBox.MouseDoubleClick += listBox_MouseDoubleClick;
            listBox.SelectedIndexChanged += listBox_SelectedIndexChanged;
            // 
            // buttonSend
            // 
            buttonSend.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSend.Enabled = false;
            buttonSend.Location = new System.Drawing.Point(259, 5);
            buttonSend.Margin = new Padding(2);
            buttonSend.Name = "buttonSend";
            buttonSend.Size = new System.Drawing.Size(90, 23);
            buttonSend.TabIndex = 3;
            buttonSend.Text = "&Error report...";
            buttonSend.Click += buttonSend_Click;
            // 
            // ErrorListUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(buttonSend);
            Controls.Add(listBox);
            Name = "ErrorListUserControl";
            Size = new System.Drawing.Size(349, 185);
            ResumeLayout(false);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            Window.DestroyIcon(Icon.Handle);
        }

        void ShowSendMessage(Program.ErrorItem item)
        {
            FormShowSendMessage showSendMessage = new FormShowSendMessage();

            showSendMessage.FillTextBox(item.Exception);
            showSendMessage.ShowDialog();
        }

        void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The button is enabled on any selection change and is never disabled again.
            buttonSend.Enabled = true;
        }
        void buttonSend_Click(object sender, EventArgs e)
        {
            ShowSendMessage(listBox.SelectedItem as Program.ErrorItem);
        }

        void listBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Program.ErrorItem item = listBox.SelectedItem as Program.ErrorItem;
            if (item != null)
            {
                ShowSendMessage(listBox.SelectedItem as Program.ErrorItem);
            }
        }
    }
}
