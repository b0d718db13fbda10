using System;
using System.IO;
using System.Windows.Forms;

namespace VSynth.Record
{
    /// <summary>
    /// The Record tab of the workspace: the folder of the recordings, as the Rec. Notes module
    /// writes them, and the wave files in it. A double click opens a file with the program the
    /// system has for it.
    /// </summary>
    public partial class RecordUserControl : UserControl
    {
        /// <summary>
        /// Kept in AppSettings.RecordSettings.
        /// </summary>
        public class Settings
        {
            public string Folder;

            public Settings()
            {
                Check(false);
            }

            /// <summary>
            /// An empty folder becomes the default, MyMusic\Record.
            /// </summary>
            public void Check(bool readOk)
            {
                if (string.IsNullOrEmpty(Folder))
                {
                    Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "Record");
                }
            }
        }

        private Settings _Settings;

        public RecordUserControl()
        {
            InitializeComponent();
        }

        private void RecordUserControl_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            // The main window has read its settings before the workspace is shown.
            _Settings = Program.MainForm != null && Program.MainForm.AppSettings != null
                ? Program.MainForm.AppSettings.RecordSettings : new Settings();
            FillList();
        }

        private void FillList()
        {
            textBoxFolder.Text = _Settings.Folder;
            listBoxFiles.Items.Clear();
            if (Directory.Exists(_Settings.Folder))
            {
                foreach (string file in Directory.GetFiles(_Settings.Folder, "*.wav"))
                {
                    listBoxFiles.Items.Add(Path.GetFileName(file));
                }
            }
        }

        private void buttonFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = _Settings.Folder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _Settings.Folder = dialog.SelectedPath;
                    FillList();
                }
            }
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            FillList();
        }

        private void listBoxFiles_DoubleClick(object sender, EventArgs e)
        {
            if (listBoxFiles.SelectedItem != null)
            {
                Global.StartProcess(Path.Combine(_Settings.Folder, (string)listBoxFiles.SelectedItem));
            }
        }
    }
}
