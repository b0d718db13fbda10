using System;
using System.Windows.Forms;

namespace VSynthUtilities
{
    /// <summary>
    /// A small input box that the caller places, e.g. under a button, and shows without waiting.
    /// Enter or OK raises OnApply, and the handler closes the box; Escape or leaving it closes it
    /// without a value.
    /// </summary>
    public partial class InputValueForm : Form
    {
        private bool _Closing;

        public event Action<InputValueForm> OnApply;

        public InputValueForm()
        {
            InitializeComponent();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            if (OnApply != null)
            {
                OnApply(this);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // Closing itself deactivates the box, which must not close it a second time.
            if (!_Closing)
            {
                Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            _Closing = true;
            base.OnFormClosing(e);
        }
    }
}
