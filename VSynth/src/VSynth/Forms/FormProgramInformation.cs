/*
 * Builds the read-only text once, in the constructor, from Program.InfoSettings, Application and
 * Environment.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace VSynth.Forms
{
    /// <summary>
    /// Lists the edition, version and folders of the program and the system it runs on.
    /// </summary>
    public partial class FormProgramInformation : Form
    {
        public FormProgramInformation()
        {
            InitializeComponent();
            Text = "Program Information";

            StringBuilder text = new StringBuilder();
            // The edition and start-count lines are skipped when InfoSettings is null; the rest
            // always appear.
            if (Program.InfoSettings != null)
            {
                text.AppendLine("Edition: " + Program.InfoSettings.VersionText);
                text.AppendLine("Starts: " + Program.InfoSettings.starts);
            }
            text.AppendLine("Version: " + Application.ProductVersion);
            text.AppendLine("Program: " + Application.ExecutablePath);
            text.AppendLine("User data: " + Application.LocalUserAppDataPath);
            text.AppendLine("Operating system: " + Environment.OSVersion);
            // Is64BitProcess describes the process, not the system, so a 32-bit process on 64-bit
            // Windows shows "(32 bit)".
            text.AppendLine("Runtime: " + Environment.Version + (Environment.Is64BitProcess ? " (64 bit)" : " (32 bit)"));
            text.AppendLine("Processors: " + Environment.ProcessorCount);
            textBoxInformation.Text = text.ToString();
        }
    }
}
