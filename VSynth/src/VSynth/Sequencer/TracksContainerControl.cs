using SymbolLib;
using System;
using VSynth.Sequencer.Symbols;

namespace VSynth.Sequencer
{
    public class TracksContainerControl : SymbolPanel
    {
        public SSymbolTracks Tracks;

        public TracksContainerControl()
            : base()
        {
            this.Tracks = new SSymbolTracks();
            this.Tracks.Create(false);
            this.SymbolManager.AddSymbol(this.Tracks);
        }

        /// <summary>
        /// Fits the tracks symbol to the whole panel. The check skips resizes that arrive before
        /// the symbol manager exists.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Bugfix if corupt file is open.
            // This is called before OnSymbolSet or something else.
            if (this.SymbolManager != null)
                this.Tracks.ResizeTo(base.Width, base.Height, true);
        }
    }
}
