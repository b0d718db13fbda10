using System;
using System.Windows.Forms;
using System.Drawing;

namespace VSynth._RUnitTest
{
	partial class BuyUserControl
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Button buttonOnline;
		private Label label2;
		private LinkLabel linkInternetJalnoto;
		private Label labelCaptionRight;
		private Label label4;
		private LinkLabel linkEMailLabel;
		private ToolTip toolTip;
		private Button buttonRegister;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonOnline = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.linkInternetJalnoto = new System.Windows.Forms.LinkLabel();
			this.labelCaptionRight = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.linkEMailLabel = new System.Windows.Forms.LinkLabel();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonRegister = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonOnline
			// 
			this.buttonOnline.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOnline.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonOnline.Image = global::VSynth.Properties.Resources.shoppingCartImage;
			this.buttonOnline.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonOnline.Location = new System.Drawing.Point(17, 13);
			this.buttonOnline.Name = "buttonOnline";
			this.buttonOnline.Padding = new System.Windows.Forms.Padding(8, 0, 16, 0);
			this.buttonOnline.Size = new System.Drawing.Size(141, 28);
			this.buttonOnline.TabIndex = 1;
			this.buttonOnline.Text = "Buy online";
			this.buttonOnline.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonOnline.UseVisualStyleBackColor = false;
			this.buttonOnline.Click += new System.EventHandler(this.buttonOnline_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(16, 68);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Internet";
			// 
			// linkInternetJalnoto
			// 
			this.linkInternetJalnoto.AutoSize = true;
			this.linkInternetJalnoto.Location = new System.Drawing.Point(25, 83);
			this.linkInternetJalnoto.Name = "linkInternetJalnoto";
			this.linkInternetJalnoto.Size = new System.Drawing.Size(131, 13);
			this.linkInternetJalnoto.TabIndex = 4;
			this.linkInternetJalnoto.TabStop = true;
			this.linkInternetJalnoto.Text = "http://www.vendor.example";
			this.linkInternetJalnoto.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkInternetJalnoto_LinkClicked);
			// 
			// labelCaptionRight
			// 
			this.labelCaptionRight.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.labelCaptionRight.BorderStyle = BorderStyle.Fixed3D;
			this.labelCaptionRight.Enabled = false;
			this.labelCaptionRight.Location = new System.Drawing.Point(5, 54);
			this.labelCaptionRight.Margin = new System.Windows.Forms.Padding(0);
			this.labelCaptionRight.Name = "labelCaptionRight";
			this.labelCaptionRight.Size = new System.Drawing.Size(167, 2);
			this.labelCaptionRight.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.label4.BorderStyle = BorderStyle.Fixed3D;
			this.label4.Enabled = false;
			this.label4.Location = new System.Drawing.Point(5, 130);
			this.label4.Margin = new System.Windows.Forms.Padding(0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(167, 2);
			this.label4.TabIndex = 34;
			// 
			// linkEMailLabel
			// 
			this.linkEMailLabel.AutoSize = true;
			this.linkEMailLabel.Location = new System.Drawing.Point(25, 101);
			this.linkEMailLabel.Name = "linkEMailLabel";
			this.linkEMailLabel.Size = new System.Drawing.Size(108, 13);
			this.linkEMailLabel.TabIndex = 5;
			this.linkEMailLabel.TabStop = true;
			this.linkEMailLabel.Text = "order@vendor.example";
			this.toolTip.SetToolTip(this.linkEMailLabel, "Order by EMail");
			this.linkEMailLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEMailLabel_LinkClicked);
			// 
			// buttonRegister
			// 
			this.buttonRegister.BackColor = System.Drawing.SystemColors.Control;
			this.buttonRegister.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonRegister.Image = global::VSynth.Properties.Resources.unlockImage;
			this.buttonRegister.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonRegister.Location = new System.Drawing.Point(17, 148);
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Padding = new System.Windows.Forms.Padding(8, 0, 6, 0);
			this.buttonRegister.Size = new System.Drawing.Size(141, 28);
			this.buttonRegister.TabIndex = 35;
			this.buttonRegister.Text = "Activate VSynth";
			this.buttonRegister.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonRegister.UseVisualStyleBackColor = false;
			this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
			// 
			// BuyUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Controls.Add(this.buttonRegister);
			this.Controls.Add(this.linkEMailLabel);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.labelCaptionRight);
			this.Controls.Add(this.linkInternetJalnoto);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonOnline);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "BuyUserControl";
			this.Padding = new System.Windows.Forms.Padding(4, 5, 4, 3);
			this.Size = new System.Drawing.Size(178, 193);
			this.HelpRequested += new HelpEventHandler(this.BuyUserControl_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
