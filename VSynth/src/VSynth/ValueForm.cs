using System;
using System.Windows.Forms;

namespace VSynth
{
    /// <summary>
    /// Small slider popup, used for the master volume and the zoom. The slider works in percent:
    /// its position 80 is reported as 0.8, and SetValue(0.8) puts it at 80.
    /// </summary>
    public partial class ValueForm : Form
    {
        public delegate void MsgValueHandler(double value);

        /// <summary>
        /// Raised on every move of the slider, but not by SetValue.
        /// </summary>
        public event MsgValueHandler OnValue;

        private bool _SettingValue;

        public ValueForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the slider without raising OnValue; a value outside the slider range is clamped
        /// to it.
        /// </summary>
        public void SetValue(double value)
        {
            int position = (int)Math.Round(value * 100.0);
            position = Math.Max(trackBar.Minimum, Math.Min(trackBar.Maximum, position));
            _SettingValue = true;
            try
            {
                trackBar.Value = position;
            }
            finally
            {
                _SettingValue = false;
            }
        }

        /// <summary>
        /// A disabled slider stays visible but greyed, e.g. zoom while no view can be zoomed.
        /// </summary>
        public void ShowEnabled(bool enable)
        {
            trackBar.Enabled = enable;
        }

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            if (!_SettingValue && OnValue != null)
            {
                OnValue(trackBar.Value / 100.0);
            }
        }
    }
}
