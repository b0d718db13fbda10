/*
 * Fulfils IProgressCallback with members that do nothing, so progress calls made through it leave
 * the bar and label set up by InitializeComponent unchanged, and IsAborting reports false to every
 * caller.
 */
namespace CreateMovie.Forms {
    public partial class ProgressCreateAudioVideoUserControl : BaseLib.BaseUserControl, IProgressCallback {
        public ProgressCreateAudioVideoUserControl() {
            InitializeComponent();
        }

        private void DoIncrement(int val) {
        }

        #region IProgressCallback
        public void Begin() {
        }

        public void SetRange(int minimum, int maximum) {
        }

        public void SetText(string text) {
        }

        public void Increment(int val) {
        }

        public bool IsAborting {
            get { return false; }
        }

        public void End() {
        }
        #endregion
    }
}
