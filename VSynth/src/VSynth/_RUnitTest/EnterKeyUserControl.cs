/*
 * A user control that takes a name and a registration key and hands them to the program's info
 * settings. The constructor fills the name box from the stored data. When the dialog closes, Check
 * first rejects empty fields and then asks SetNameAndKey to accept the pair. On acceptance it
 * calls UpdateRegFlag and shows a success box. Pressing help opens the order page.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BaseLib;

namespace VSynth._RUnitTest
{
	/// <summary>
	/// Summary description for EnterKeyUserControl.
	/// </summary>
	public class EnterKeyUserControl : BaseUserControl
    {
        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Public, unlike the key box, so code outside the control can read or set the name. The
        /// designer caps it at 128 characters.
        /// </summary>
        public System.Windows.Forms.TextBox textBoxName;
        /// <summary>
        /// The designer caps the key at 19 characters through MaxLength.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxRegistrationKey;
        private System.Windows.Forms.Label label6;

        public EnterKeyUserControl()
        {
            InitializeComponent();
            // This text is also the caption of every message box that Check shows.
            Text = Properties.Resources.EnterSoftwareKey;
            // Pre-filled with the stored name.
            textBoxName.Text = Program.InfoSettings.info.Data.name;
        }

        /// <summary>
        /// Validates only when both showMessage and close are true; otherwise it returns true
        /// without checking. Checks run in order: name, key, then SetNameAndKey. The first failure
        /// focuses its field where it has one, shows the message and returns false.
        /// </summary>
        public override bool Check(bool showMessage, bool close)
        {
            if (showMessage)
            {
                if (close)
                {
                    string msgString = String.Empty;

                    // Only an empty string fails here. A name made of spaces still goes on to
                    // SetNameAndKey.
                    if (textBoxName.Text.Length == 0)
                    {
                        msgString = String.Format(VSynth.Properties.Resources.InsertValidString, Properties.Resources.Name);
                        textBoxName.Focus();
                    }
                    else if (textBoxRegistrationKey.Text.Length == 0)
                    {
                        msgString = String.Format(VSynth.Properties.Resources.InsertValidString, Properties.Resources.Key);
                        textBoxRegistrationKey.Focus();
                    }
                    else if (Program.InfoSettings.info.Data.SetNameAndKey(textBoxName.Text, textBoxRegistrationKey.Text))
                    {
                        //- Key/Name ok
                        Program.InfoSettings.UpdateRegFlag();
                    }
                    else
                    {
                        // A rejected pair focuses no field, unlike the two empty-field cases.
                        msgString = Properties.Resources.ErrorRegistered;
                    }

                    // Any message means failure. UpdateRegFlag and the success box are reached
                    // only after SetNameAndKey accepted the pair.
                    if (msgString.Length > 0)
                    {
                        MessageBox.Show(this, msgString, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    MessageBox.Show(this, Properties.Resources.SuccessfullRegistered, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            // Also reached after a successful registration and whenever validation is skipped.
            return true;
        }       

        private void EnterKeyUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
           // Opens the "order.htm" help page with this control as the owner.
           Global.ShowHelp(this, "order.htm");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Base is disposed whether or not disposing is set.
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxRegistrationKey = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "&Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(57, 11);
            this.textBoxName.MaxLength = 128;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(199, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // textBoxRegistrationKey
            // 
            this.textBoxRegistrationKey.Location = new System.Drawing.Point(57, 40);
            this.textBoxRegistrationKey.MaxLength = 19;
            this.textBoxRegistrationKey.Name = "textBoxRegistrationKey";
            this.textBoxRegistrationKey.Size = new System.Drawing.Size(199, 20);
            this.textBoxRegistrationKey.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 41);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(28, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "&Key:";
            // 
            // EnterKeyUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.textBoxRegistrationKey);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxName);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "EnterKeyUserControl";
            this.Padding = new System.Windows.Forms.Padding(4, 5, 4, 3);
            this.Size = new System.Drawing.Size(272, 73);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EnterKeyUserControl_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
