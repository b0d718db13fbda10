using System;
using System.Text;
using System.Windows.Forms;

namespace VSynth.ErrorHandling
{
    /// <summary>
    /// Shows the details of an error and sends them by e-mail to the program's address: "Send"
    /// opens the user's mail program with the report as the message.
    /// </summary>
    public partial class FormShowSendMessage : Form
    {
        public FormShowSendMessage()
        {
            InitializeComponent();
            Text = Application.ProductName + " - Error Report";
        }

        /// <summary>
        /// Program, version, system and time, then the exception with its inner exceptions and
        /// stack traces.
        /// </summary>
        public void FillTextBox(Exception exception)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("Program: " + Application.ProductName + " " + Application.ProductVersion);
            text.AppendLine("Operating system: " + Environment.OSVersion);
            text.AppendLine("Runtime: " + Environment.Version);
            text.AppendLine("Date: " + DateTime.Now.ToString("u"));
            text.AppendLine();
            text.Append(exception == null ? string.Empty : exception.ToString());
            textBoxMessage.Text = text.ToString();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            string subject = "Error report " + Application.ProductName + " " + Application.ProductVersion;
            Global.StartProcess("mailto:" + ConstantsLinks.mailAdress + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(textBoxMessage.Text));
            Close();
        }
    }
}
