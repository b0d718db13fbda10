/*
 * Holds a MIDI note span, 48 to 95 by default, and prints both names.
 */
namespace MIDI
{
	public class NoteRange
	{
		public int Start = 48;
		public int End = 95;

		public int Count 
		{
			get 
			{
				return End-Start;
			}
		}

		public override string ToString()
		{
			string[] n = Note.MidiNotes;

			return n[Start] + "; " + n[End];
		}
	}
}
