/*
 * A vertical list of sound tracks: each added sound gets its own track symbol, and the tracks are
 * restacked after every add and every resize.
 */
using System.Drawing;
using VSynth.Sound;
using SymbolLib;
using SymbolLib.Resources;

namespace VSynth.Sequencer.Symbols
{
    public class SSymbolTracksSound : SSymbolGroup
    {
        public SSymbolTracksSound()
        {
        }

        /// <summary>
        /// Stacks children downward from the group's Location with 1 pixel between them. Heights 20
        /// and 30 place them at Y and Y + 21, and a third child at Y + 52.
        /// </summary>
        private void AlignSounds()
        {
            Point point = Location;
            Rectangle r;
            foreach (SSymbol symbol in List)
            {
                r = symbol.GetRect;
                symbol.MoveTo(point.X, point.Y, false);
                point.Y += r.Height + 1;
            }
            Invalidate();
        }

        public SSymbolTrackSound AddSound(ISound sound)
        {
            SSymbolTrackSound track = new SSymbolTrackSound();
            AddSymbol(track).Create(false);
            track.Sound = sound;
            AlignSounds();
            return track;
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;

            switch (msg)
            {
                case SMsg.RESIZE:
                    base.Msg(msg, param);
                    AlignSounds();
                    break;
                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }
    }
}
