using System.Windows.Forms;

namespace VSynth.Forms.Wave
{
    /// <summary>
    /// The window of the Utilities - Wave Edit menu (the menu item is hidden). It offers no tool
    /// yet and only closes.
    /// </summary>
    public partial class FormWaveUtilities : Form
    {
        public FormWaveUtilities()
        {
            InitializeComponent();
        }
    }
}
