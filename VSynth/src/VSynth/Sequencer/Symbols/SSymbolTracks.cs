/*
 * Stacks track symbols vertically inside a group rectangle. AddTrack creates a track, links it to
 * its sound track, sizes it to the group width and the sound height, then restacks. AlignTracks
 * moves the children, in List order, down from Location with a one-pixel gap between them. Msg
 * restacks the tracks after every RESIZE message.
 */
using System.Collections.Generic;
using SymbolLib;
using System.Drawing;

namespace VSynth.Sequencer.Symbols
{
	public class SSymbolTracks : SSymbolGroupRect
	{
		#region constructors
		public SSymbolTracks()
		{
		}
		#endregion

		#region auxiliary
		private void AlignTracks()
		{
			Point p = Location;
			Rectangle r;
			foreach (SSymbol s in List)
			{
				r = s.GetRect;
				s.MoveTo(p.X, p.Y, false);
				// Each child's height is read before the move, so the next track starts one pixel
				// below it.
				p.Y += r.Height + 1;
			}
			Invalidate();
		}

		public void AddTrack(SSymbolTrackSound trackSound)
		{
			SSymbolTrack track = new SSymbolTrack();
			track.Create(false);
			AddSymbol(track);
			track.SSymbolsTrackSound = trackSound;
			track.ResizeTo(this.Rect.Rectangle.Width,
				trackSound.Size.Height, false);

			AlignTracks();
		}
		#endregion

		#region interface SSymbol
		public override void Create(bool stream)
		{
			base.Create(stream);
		}

		public override int Msg(int msg, object param)
		{
			int res = 0;
			switch (msg)
			{
				// SMsg.RESIZE is passed to the base first, then the tracks are restacked; its
				// result is not passed on and 0 is returned.
				case SMsg.RESIZE:
					base.Msg(msg, param);
					AlignTracks();
					break;
				default:
					res = base.Msg(msg, param);
					break;
			}
			return res;
		}
		#endregion
	}
}
