/*
 * Panel offering ways to order the product. The buttons and the web link open pages through
 * Global.ShowLink. The email link starts a mailto request whose subject is the order resource
 * text, the product name and the version. The activation button is disabled when
 * Program.InfoSettings.Reg is set, and again after the registration dialog returns OK. Help
 * requests open order.htm.
 */
using System;
using System.Windows.Forms;

namespace VSynth._RUnitTest
{
	public partial class BuyUserControl : BaseLib.BaseUserControl
	{
		public BuyUserControl()
		{
			InitializeComponent();

			Text = "Order " + Application.ProductName + "...";
			Buttons = BaseLib.ButtonTypes.Ok;

			buttonRegister.Enabled = !Program.InfoSettings.Reg;
		}

		#region event handling
		private void buttonOnline_Click(object sender, EventArgs e)
		{
            Global.ShowLink(Parent, ConstantsLinks.CreateUrlWithDefaultParameter("http://www.vendor.example/program/order/"));
		}

		private void linkInternetJalnoto_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            Global.ShowLink(Parent, ConstantsLinks.CreateUrlWithDefaultParameter("http://www.vendor.example"));
		}

		private void linkEMailLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            Global.StartProcess("mailto:" + linkEMailLabel.Text + "?subject=" + VSynth.Properties.Resources.Order + " " + Application.ProductName + " " + Application.ProductVersion);
		}
		#endregion

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            if (Program.MainForm.ShowRegistrationDialog() == DialogResult.OK)
            {
                buttonRegister.Enabled = false;
            }
        }

        private void BuyUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Global.ShowHelp(this, "order.htm");
        }
	}
}
