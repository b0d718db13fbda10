using System;

namespace MIDI
{
	public class Note
	{
		/// <summary>
		/// Range of the keys a keyboard shows: every MIDI note, 0 (C -1) to 127 (G 9).
		/// </summary>
		public const int FirstMidiVisibleKey = 0;
		public const int LastMidiVisibleKey = 127;

		private static String[] ScaleNames = {"C", "Cis", "D", "Dis", "E", "F", "Fis", "G", "Gis", "A", "Ais", "H"};
		/// <summary>
		/// Returns a boolean type that is signaling if the passed note value is a "black" note or not.
		/// </summary>
		/// <param name="midiIndex">The midi index of the note</param>
		/// <returns>True if this is a "black" note</returns>
		public static bool IsHalftone(int midiIndex) 
		{
			// The remainder gives the pitch class, C = 0. A negative index gives a negative
			// remainder, so it always returns false.
			switch(midiIndex % 12) 
			{
				case 1:
				case 3:
				case 6:
				case 8:
				case 10: return true;
				default: return false;
			}
		}

		private static string[] _MidiNotes;
		public static string[] MidiNotes 
		{
			get 
			{
				if(_MidiNotes == null) 
				{
					// Built lazily on first access and then reused. Entries are note name plus
					// octave, starting at octave -1.
					_MidiNotes = new string[128];

					for(int c = -1, sI = 0, i = 0;i < _MidiNotes.Length;i++) 
					{
						// For example, index 0 is "C -1", 60 is "C 4" and 127 is "G 9".
						_MidiNotes[i] = ScaleNames[sI++] + " " + c;
						if(sI == 12) 	
						{
							c++;
							sI = 0;
						}
					}
				}
				return _MidiNotes;
			}
		}

		/// <summary>
		/// Inner class MidiNoteTable.
		/// </summary>
		public class MidiNoteTable
		{
			/// <summary>
			/// Creates a midicent table (frequency).
			/// </summary>
			/// <param name="offsetNote">The notes offset.</param>
			/// <param name="offsetFine">The fine offset in notes: 0.5 is 50 cents.</param>
			/// <returns>The midi cents table</returns>
			public virtual double[] Create(int offsetNote, double offsetFine)
			{
				double[] res = new double[128];

				for(int i = 0;i < res.Length;i++) 
				{
					// Note 69 with both offsets at 0 gives 440 Hz, and note 81 gives 880 Hz.
					// offsetFine is added to the semitone count before dividing by 12.
					res[i] = Math.Pow(2.0,(i - 69 + offsetNote + offsetFine) / 12.0) * 440;
				}
				return res;
			}
		}

	} // Class Note
} // Namespace MIDI
