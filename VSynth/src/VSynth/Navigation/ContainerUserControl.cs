using System.Windows.Forms;

namespace Navigation
{
    /// <summary>
    /// A pane with a caption bar above its content. The content fills the rest of the pane.
    /// </summary>
    public partial class ContainerUserControl : UserControl
    {
        private Control _Content;

        public ContainerUserControl()
        {
            InitializeComponent();
        }

        public string CaptionText
        {
            get { return labelCaption.Text; }
            set { labelCaption.Text = value; }
        }

        /// <summary>
        /// Null leaves the pane empty. Setting another control takes the previous one out of the
        /// pane without disposing it.
        /// </summary>
        public Control Content
        {
            get { return _Content; }
            set
            {
                if (_Content == value)
                {
                    return;
                }
                if (_Content != null)
                {
                    panelContent.Controls.Remove(_Content);
                }
                _Content = value;
                if (_Content != null)
                {
                    _Content.Dock = DockStyle.Fill;
                    panelContent.Controls.Add(_Content);
                }
            }
        }
    }
}
