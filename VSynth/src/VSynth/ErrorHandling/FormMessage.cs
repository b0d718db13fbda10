using System;
using System.Drawing;
using System.Windows.Forms;

namespace VSynth.ErrorHandling
{
    /// <summary>
    /// Tells the user about an error. "Details..." ends it with OK, after which the caller shows
    /// the details; Close ends it with Cancel.
    /// </summary>
    public partial class FormMessage : Form
    {
        public FormMessage(Exception exception)
        {
            InitializeComponent();
            Text = Application.ProductName;
            pictureBoxIcon.Image = SystemIcons.Error.ToBitmap();
            labelText.Text = "An error has occurred in " + Application.ProductName + "." + Environment.NewLine + Environment.NewLine + exception.Message;
        }
    }
}
