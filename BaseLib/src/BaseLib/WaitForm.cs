/*
 * Shows progress messages that worker code posts from any thread. SetMessage queues text under a
 * lock on _MessageList and records the percentage, and the timer on the UI thread moves the queue
 * into the text box and progress bar. _DialogResult starts as No. Canceled or Finish set it to
 * Cancel or OK only while it is still No, and post the close through BeginInvoke. FormClosing
 * fills it in for other closes, so callers can read Canceled or Finish after the form is gone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BaseLib
{
	public partial class WaitForm : Form, IWaitFormMessage
    {
        /// <summary>
        /// Last percentage stored by SetMessage; the timer reads it to set the bar.
        /// </summary>
        private int _Progress;
        /// <summary>
        /// Messages not yet shown; also the lock object shared by SetMessage and timer_Tick.
        /// </summary>
        List<string> _MessageList = new List<string>();
        DialogResult _DialogResult = DialogResult.No;

        public WaitForm()
        {
            InitializeComponent();
        }

        private void WaitForm_Load(object sender, EventArgs e)
        {
        }

        private void WaitForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // For closes not started by the user, this records Cancel if the close is being
            // cancelled, otherwise OK. A user close while the work runs records Cancel.
            if (e.CloseReason != CloseReason.UserClosing)
                _DialogResult = e.Cancel ? DialogResult.Cancel : DialogResult.OK;
            else if (!e.Cancel && _DialogResult == DialogResult.No)
                _DialogResult = DialogResult.Cancel;
        }

        private delegate void EventMessage(string text, int progress);
        private void InvokeMessage(string text, int progress)
		{
        }

        public void SetMessage(string text, int progress, bool add)
        {
            lock (_MessageList)
            {
                _MessageList.Add(text);
                // With add set, progress is relative to the stored value: at 90, adding 20 gives
                // 110, which wraps to 10.
                if (add)
                    progress = _Progress + progress;
                if (progress > 100)
                    progress -= 100;
                _Progress = progress;
            }
        }

        private void InvokeClose(DialogResult result)
        {
            DialogResult = result;
        }

        public bool Canceled
        {
            get { return _DialogResult == DialogResult.Cancel; }
            set
            {
                if (_DialogResult == DialogResult.No)
                {
                    _DialogResult = DialogResult.Cancel;
                    this.BeginInvoke(new System.Action<DialogResult>(InvokeClose), DialogResult.Cancel);
                }
            }
        }

        public bool Finish
        {
            get { return _DialogResult == DialogResult.OK; }
            set
            {
                if (_DialogResult == DialogResult.No)
                {
                    _DialogResult = DialogResult.OK;
                    this.BeginInvoke(new System.Action<DialogResult>(InvokeClose), DialogResult.OK);
                }
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            List<string> list = null;
            // Copies and clears the queue under the lock, then updates the controls outside it, so
            // writers wait only for the copy.
            lock (_MessageList)
            {
                if (_MessageList.Count > 0)
                {
                    list = new List<string>();
                    list.AddRange(_MessageList);
                    _MessageList.Clear();
                }
            }
            if (list != null)
            {
                progressBar.Value = _Progress;
                string s = null;
                // Each later message goes in front, so the newest line is on top: queuing a then b
                // gives b above a, and the whole batch is placed above the existing text.
                foreach (var item in list)
                {
                    if (!String.IsNullOrEmpty(s))
                        s = item + Environment.NewLine + s;
                    else
                        s = item;
                }
                if (!String.IsNullOrEmpty(textBox.Text))
                    textBox.Text = s + Environment.NewLine + textBox.Text;
                else
                    textBox.Text = s;
            }
        }
    }
}
