using System.Drawing;
using System.Windows.Forms;

namespace VSynthUtilities
{
    /// <summary>
    /// A message box with a "Do not show this message again" box. The static ShowDialog shows it
    /// and writes the choice back to the caller's flag.
    /// </summary>
    public partial class AskAgainForm : Form
    {
        /// <summary>
        /// okOnly shows only OK, otherwise OK and Cancel, like MessageBoxButtons.OK and OKCancel.
        /// </summary>
        public AskAgainForm(string text, string caption, bool okOnly, MessageBoxIcon icon)
        {
            InitializeComponent();
            labelText.Text = text;
            Text = caption;
            buttonCancel.Visible = !okOnly;
            if (okOnly)
            {
                buttonOk.Location = buttonCancel.Location;
                CancelButton = buttonOk;
            }
            Icon systemIcon = GetSystemIcon(icon);
            if (systemIcon != null)
            {
                pictureBoxIcon.Image = systemIcon.ToBitmap();
            }
        }

        private static Icon GetSystemIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return SystemIcons.Error;
                case MessageBoxIcon.Warning:
                    return SystemIcons.Warning;
                case MessageBoxIcon.Information:
                    return SystemIcons.Information;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The box starts unchecked while showAgain is true; afterwards showAgain is false when the
        /// user checked it.
        /// </summary>
        public static DialogResult ShowDialog(AskAgainForm askAgainForm, IWin32Window owner, ref bool showAgain)
        {
            askAgainForm.checkBoxDontShowAgain.Checked = !showAgain;
            DialogResult dialogResult = askAgainForm.ShowDialog(owner);
            showAgain = !askAgainForm.checkBoxDontShowAgain.Checked;
            askAgainForm.Dispose();
            return dialogResult;
        }
    }
}
