/*
 * Declares a track symbol: a rectangular-region group holding a track sound reference. Its Create
 * paints the background gray only when stream is false.
 */
using System.Drawing;
using System.Xml.Serialization;
using PropBag;
using SymbolLib;
using VSynth.Resources;

namespace VSynth.Sequencer.Symbols
{
    public class SSymbolTrack : SSymbolGroupRectRegion
    {
        public SSymbolTrackSound SSymbolsTrackSound;

        public SSymbolTrack()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                BackColor.Color = Color.Gray;
            }
        }
    }
}
