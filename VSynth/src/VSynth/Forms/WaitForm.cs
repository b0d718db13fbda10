/*
 * Shows a small modal dialog that stays open until every handle in a given set is signalled or a
 * timeout runs out, and returns OK or Cancel accordingly. Show stores the handles, timeout and
 * cancel delay on a new instance before ShowDialog, and Load then starts a worker thread that
 * blocks in WaitAll. The worker posts its result back to the UI thread through BeginInvoke, where
 * ThreadFinish sets the result and closes the form. When the cancel delay is not -1, a timer fades
 * the form in, cycles the bar and later reveals the close box.
 */
namespace VSynth.Forms
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using Utilities;

    public class WaitForm : Form
    {
        private System.ComponentModel.IContainer components;
        private ProgressBar progressBar;
        private System.Windows.Forms.Timer timer;
        private WaitHandle[] waitHandles;
        /// <summary>
        /// Worker thread; cleared by ThreadFinish so that closing after a finished wait does not
        /// abort or join it again.
        /// </summary>
        private Thread thread;
        private int timeout;
        /// <summary>
        /// Milliseconds before the close box appears; -1 turns off the timer, so the form shows at
        /// full opacity with a still bar and no close box.
        /// </summary>
        private int showCancelTimeout;
        private DateTime startTime;

        private delegate void DelegateThreadFinish(bool retWait);

        #region Konstruktor

        // Konstruktur
        public WaitForm()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Form Events

        private void WaitForm_Load(object sender, EventArgs e)
        {
            // Opacity starts at 0 and rises 0.1 per tick, so the form is fully visible after ten
            // ticks.
            if (this.showCancelTimeout != -1)
            {
                this.Opacity = 0;
                this.startTime = DateTime.Now;
                this.timer.Enabled = true;
            }
            this.thread = new Thread(new ThreadStart(this.Thread_Start));
            this.thread.Name = this.GetType().Name;
            this.thread.Start();
        }

        private void WaitForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs when the user closes early through the revealed close box, which ends
            // ShowDialog with Cancel.
            if (this.thread != null)
            {
                this.thread.Abort();
                this.thread.Join();
            }
        }

        #endregion

        #region Thread Events

        private void ThreadFinish(bool retWait)
        {
            this.thread = null;
            // True from WaitAll means every handle was signalled; false means the timeout ran out
            // first.
            this.DialogResult = retWait ? DialogResult.OK : DialogResult.Cancel;
            this.Close();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The bar has Maximum 1000 and steps by 10, so it wraps to 0 after 100 ticks.
            if (this.progressBar.Value < 990)
            {
                this.progressBar.Value += 10;
            }
            else
            {
                this.progressBar.Value = 0;
            }
            if ((DateTime.Now - this.startTime).TotalMilliseconds > this.showCancelTimeout)
            {
                this.ControlBox = true;
            }
            if (this.Opacity < 1)
            {
                this.Opacity += 0.1;
            }
        }

        private void Thread_Start()
        {
            try
            {
                bool retWait = WaitHandle.WaitAll(this.waitHandles, this.timeout, true);
                // WaitAll returns on the worker thread, so the result must be marshalled to the UI
                // thread before touching the form.
                this.BeginInvoke(new DelegateThreadFinish(this.ThreadFinish), new object[] {retWait});
            }
            catch
            {
            }
        }

        #endregion

        #region Show

        // Zeigt den Fortschrittsdialog
        public static DialogResult Show(IWin32Window owner, WaitHandle[] waitHandles, int millisecondsTimeout,
                                        int showCancelTimeoutButton)
        {
            WaitForm dialog = new WaitForm();
            dialog.waitHandles = waitHandles;
            dialog.timeout = millisecondsTimeout;
            dialog.showCancelTimeout = showCancelTimeoutButton;
            DialogResult result = dialog.ShowDialog(owner);
            dialog.Dispose();
            return result;
        }

        #endregion

        #region Windows Forms Designer generated code

        #region Dispose

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Maximum = 1000;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(225, 24);
            this.progressBar.TabIndex = 0;
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(225, 24);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Wait...";
            this.Load += new System.EventHandler(this.WaitForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WaitForm_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
