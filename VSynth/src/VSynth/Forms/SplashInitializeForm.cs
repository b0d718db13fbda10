using System.Drawing;
using System.Windows.Forms;

namespace VSynth.Forms
{
    /// <summary>
    /// The start-up splash. It is shown over the main window while the program builds what
    /// sound files and the workspace need before they can be read or written.
    /// </summary>
    public partial class SplashInitializeForm : Form
    {
        public SplashInitializeForm()
        {
            InitializeComponent();
            pictureBoxLogo.Image = Utilities.GraphicPaint.PaintLogo(64);
            labelProgram.Text = Application.ProductName + " " + Application.ProductVersion;
        }

        /// <summary>
        /// Builds the XML serializers of the symbols and the workspace items
        /// (Global.SetSerializeVars) while the splash is shown, then closes it.
        /// </summary>
        public static void SplashInitialize(MainForm mainForm)
        {
            using (SplashInitializeForm splash = new SplashInitializeForm())
            {
                if (mainForm.Visible)
                {
                    Rectangle bounds = mainForm.Bounds;
                    splash.StartPosition = FormStartPosition.Manual;
                    splash.Location = new Point(bounds.Left + (bounds.Width - splash.Width) / 2, bounds.Top + (bounds.Height - splash.Height) / 2);
                }
                splash.Show(mainForm);
                // Show returns before the splash has painted; the work below blocks the UI
                // thread.
                splash.Refresh();

                Global.SetSerializeVars();

                splash.Close();
            }
        }
    }
}
