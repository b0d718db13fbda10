/*
 * Wraps one BaseUserControl page in a modal dialog. The constructor copies the page's settings,
 * trims the buttons to its ButtonTypes, docks the page above the button panel and sizes the dialog
 * from it. The static ShowDialog builds, shows and disposes the form in one call. The page handles
 * OK validation and F1 help, through Check and HelpPage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BaseLib;

namespace VSynth
{
    /// <summary>
    /// Dialog around one BaseUserControl page. Title, icon, help page, buttons, minimum size and
    /// border style come from the page. OK closes the dialog only when page.Check(true, true)
    /// accepts the input.
    /// </summary>
    public class FormUserControl : Form
    {
        BaseUserControl _UserControl;

        private Panel panelButtons;
        private Button buttonOk;
        private Button buttonCancel;

        public FormUserControl(BaseUserControl userControl)
        {
            InitializeComponent();
            _UserControl = userControl;

            Text = userControl.Text;
            if (userControl.Icon != null)
                Icon = userControl.Icon;
            else
                ShowIcon = false;
            FormBorderStyle = userControl.FormBorderStyle;

            // Any other ButtonTypes value keeps both OK and Cancel. With Ok, Esc clicks OK, so it
            // too must pass the page check before the dialog closes.
            switch (userControl.Buttons)
            {
                case ButtonTypes.Ok:
                    buttonCancel.Visible = false;
                    buttonOk.Left = buttonCancel.Left;
                    CancelButton = buttonOk;
                    break;
                // With Close, only the renamed Cancel button shows, and both Enter and Esc end the
                // dialog with Cancel.
                case ButtonTypes.Close:
                    buttonOk.Visible = false;
                    buttonCancel.Text = "&Close";
                    AcceptButton = buttonCancel;
                    break;
            }

            // The page fills the space above the buttons; the dialog starts at the page's size.
            ClientSize = new Size(userControl.Width, userControl.Height + panelButtons.Height);
            userControl.Dock = DockStyle.Fill;
            Controls.Add(userControl);
            userControl.BringToFront();
            // An empty FormMinimumSize falls back to the size just set, so the dialog can't shrink
            // below its starting size.
            MinimumSize = userControl.FormMinimumSize.IsEmpty ? Size : userControl.FormMinimumSize;
        }

        /// <summary>
        /// Shows page in a dialog owned by owner and returns how it was closed.
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, BaseUserControl page, bool showInTaskbar)
        {
            // Disposing the form also disposes the page, which is now one of its child controls.
            using (FormUserControl form = new FormUserControl(page))
            {
                form.ShowInTaskbar = showInTaskbar;
                return form.ShowDialog(owner);
            }
        }

        /// <summary>
        /// OK has no DialogResult of its own, so while Check returns false the dialog stays open.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (_UserControl.Check(true, true))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Handled is set only when there is a help page; otherwise the help request takes its
        /// default path.
        /// </summary>
        private void FormUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!string.IsNullOrEmpty(_UserControl.HelpPage))
            {
                Global.ShowHelp(this, _UserControl.HelpPage);
                hlpevent.Handled = true;
            }
        }

        private void InitializeComponent()
        {
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(124, 8);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "&OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(205, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 225);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(288, 39);
            this.panelButtons.TabIndex = 1;
            // 
            // FormUserControl
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(288, 264);
            this.Controls.Add(this.panelButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUserControl";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormUserControl_HelpRequested);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
