using SymbolLib;
using System;
using VSynth.Sequencer.Symbols;

namespace VSynth.Sequencer
{
    public class SoundsContainerControl : SymbolPanel
    {
        public SSymbolTracksSound Sounds;

        public SoundsContainerControl()
            : base()
        {
            this.Sounds = new SSymbolTracksSound();
            // Unlike the tracks panel, Create runs on the symbol returned by AddSymbol, after the
            // symbol has been added.
            this.SymbolManager.AddSymbol(this.Sounds).Create(false);
        }

        /// <summary>
        /// Fits the sounds symbol to the whole panel. Resizes before the symbol manager exists are
        /// ignored.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Bugfix if corupt file is open.
            // This is called before OnSymbolSet or something else.
            if (this.SymbolManager != null)
                this.Sounds.ResizeTo(base.Width, base.Height, true);
        }
    }
}
