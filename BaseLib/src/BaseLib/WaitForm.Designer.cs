namespace BaseLib
{
	partial class WaitForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.textBox = new System.Windows.Forms.TextBox();
			this.panelClient = new System.Windows.Forms.Panel();
			this.panelClient.SuspendLayout();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar.Location = new System.Drawing.Point(3, 79);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(230, 24);
			this.progressBar.TabIndex = 2;
			// 
			// timer
			// 
			this.timer.Enabled = true;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// textBox
			// 
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox.Location = new System.Drawing.Point(3, 1);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ReadOnly = true;
			this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.textBox.Size = new System.Drawing.Size(224, 72);
			this.textBox.TabIndex = 1;
			// 
			// panelClient
			// 
			this.panelClient.Controls.Add(this.textBox);
			this.panelClient.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelClient.Location = new System.Drawing.Point(3, 3);
			this.panelClient.Name = "panelClient";
			this.panelClient.Padding = new System.Windows.Forms.Padding(3, 1, 3, 3);
			this.panelClient.Size = new System.Drawing.Size(230, 76);
			this.panelClient.TabIndex = 1;
			// 
			// WaitForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(236, 106);
			this.Controls.Add(this.panelClient);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(160, 80);
			this.Name = "WaitForm";
			this.Padding = new System.Windows.Forms.Padding(3);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Wait...";
			this.Load += new System.EventHandler(this.WaitForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WaitForm_FormClosing);
			this.panelClient.ResumeLayout(false);
			this.panelClient.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.TextBox textBox;
		private System.Windows.Forms.Panel panelClient;
	}
}
