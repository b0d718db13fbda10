using System.Windows.Forms;
using System.Drawing;
using VSynth.Forms;
using BaseLib;
using VSynth.Resources;

namespace VSynth.Forms
{
	/// <summary>
	/// Panel for introductory help; it holds one button and nothing here handles a click on it.
	/// </summary>
	public class IntroHelpUserControl : BaseUserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button buttonFirstSteps;

		public IntroHelpUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			// Only the designer container is released here; the button is disposed with the
			// control's Controls collection.
			if ( disposing && ( components != null ) )
				components.Dispose();
			
			base.Dispose ( disposing );
		}

		#region Windows-Form-Designer generierter Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			buttonFirstSteps = new System.Windows.Forms.Button();
			// Layout stays suspended while the button is placed so the control lays out once, at
			// ResumeLayout.
			SuspendLayout();
			// 
			// buttonFirstSteps
			// 
			buttonFirstSteps.Location = new System.Drawing.Point(7, 8);
			buttonFirstSteps.Name = "buttonFirstSteps";
			buttonFirstSteps.Size = new System.Drawing.Size(150, 66);
			buttonFirstSteps.TabIndex = 0;
			buttonFirstSteps.Text = "First Steps";
			buttonFirstSteps.UseVisualStyleBackColor = true;
			// 
			// IntroHelpUserControl
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			BackColor = System.Drawing.SystemColors.Control;
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Controls.Add(buttonFirstSteps);
			Margin = new System.Windows.Forms.Padding(4);
			Name = "IntroHelpUserControl";
			Padding = new System.Windows.Forms.Padding(4, 5, 4, 3);
			Size = new System.Drawing.Size(403, 220);
			// Passing false skips an immediate layout pass; the next normal layout applies the
			// settings.
			ResumeLayout(false);
		}

		#endregion
	}
}
