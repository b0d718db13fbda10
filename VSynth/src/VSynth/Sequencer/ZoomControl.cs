/*
 * Wraps a single zoom slider symbol in a control. Slider value changes are forwarded to
 * OnZoomValue as the slider's Percent, and the symbol is resized along with the control.
 */
using System;
using System.Windows.Forms;

namespace VSynth.Sequencer
{
    public class ZoomControl : SymbolLib.SymbolControlManager
    {
        private SymbolLib.SSymbolZoom XZoomSymbol;

        public Action<double> OnZoomValue;

        public ZoomControl()
            : base()
        {
            this.XZoomSymbol = new SymbolLib.SSymbolZoom();
            this.XZoomSymbol.Create(false);
            this.SymbolManager.AddSymbol(this.XZoomSymbol);

            this.XZoomSymbol.Slider.ValueMinMaxRange.OnChange += new Action<SymbolLib.ValueMinMaxRange.ChangeTypes>(OnChangeValue);

            this.Resize += new EventHandler(OnResize);
        }

        private void OnChangeValue(SymbolLib.ValueMinMaxRange.ChangeTypes changeType)
        {
            // Only VALUE changes are forwarded. Other change kinds are ignored, and nothing is
            // sent while OnZoomValue is null.
            if (changeType == SymbolLib.ValueMinMaxRange.ChangeTypes.VALUE)
            {
                if (OnZoomValue != null) { OnZoomValue(this.XZoomSymbol.Slider.ValueMinMaxRange.Percent); }
            }
        }

        public void SetZoom(double v)
        {
        }

        protected void OnResize(object sender, EventArgs e)
        {
            // Keeps the symbol one pixel smaller than the control in each direction whenever the
            // control resizes.
            this.XZoomSymbol.ResizeTo(this.Width - 1, this.Height - 1, true);
        }

    }
}
