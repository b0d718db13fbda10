using SymbolLib;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace VSynth.Sequencer.Symbols
{
    /// <summary>
    /// Vertical position line for playing position indicator
    /// </summary>
    public class SSymbolPositionLine : SSymbolRect
    {
        public SSymbolPositionLine()
        {
        }

        /// <summary>
        /// Only forwards to the base, passing stream through unchanged.
        /// </summary>
        public override void Create(bool stream)
        {
            base.Create(stream);
        }
    }
}
