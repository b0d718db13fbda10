/*
 * Maps General MIDI numbers to display names: InfoInstrument covers the 128 melodic program
 * numbers 0..127 and InfoPercussion the drum key numbers 35..81, and both return an empty string
 * for any number they do not list. GetInstrumentPercussion fills a 128-slot array by calling one
 * of the two for every index, so a list can be indexed directly by program or key number. Indices
 * are zero-based, so index 0 is the program that the General MIDI tables number 1.
 */
namespace MIDI
{
    #region class General
    /// <summary>
    /// Holds no state; every member is static and is called on the class itself.
    /// </summary>
    public class General
    {
        /// <summary>
        /// Get info from index of instrument name by General MIDI description
        /// </summary>
        /// <param name="index">A index from 0..127</param>
        /// <returns>The name of the instrument</returns>
        public static string InfoInstrument(int index)
        {
            // Starts empty so any index without a case, such as -1 or 128, returns string.Empty
            // instead of throwing; callers can test for that to skip unknown programs.
            string str = string.Empty;
            // The cases run in blocks of eight per instrument family, so index / 8 gives the
            // family: for example 26 / 8 = 3, the guitar block 24..31, which holds "Electric
            // Guitar Jazz".
            switch (index)
            {
                // Block 0..7, pianos.
                case 0: str = "Acoustic Grand Piano"; break;
                case 1: str = "Bright Acoustic Piano"; break;
                case 2: str = "Electric Grand Piano"; break;
                case 3: str = "Honky Tonk Piano"; break;
                case 4: str = "ElectricPiano 1"; break;
                case 5: str = "ElectricPiano 2"; break;
                case 6: str = "Harpsichord"; break;
                case 7: str = "Clavi"; break;
                // Block 8..15, tuned percussion such as bells and mallets.
                case 8: str = "Celesta"; break;
                case 9: str = "Glockenspiel"; break;
                case 10: str = "Music Box"; break;
                case 11: str = "Vibraphone"; break;
                case 12: str = "Marimba"; break;
                case 13: str = "Xylophone"; break;
                case 14: str = "Tubular Bells"; break;
                case 15: str = "Dulcimer"; break;
                // Block 16..23, organs and accordions.
                case 16: str = "Drawbar Organ"; break;
                case 17: str = "Percussive Organ"; break;
                case 18: str = "Rock Organ"; break;
                case 19: str = "Church Organ"; break;
                case 20: str = "Reed Organ"; break;
                case 21: str = "Accordion"; break;
                case 22: str = "Harmonica"; break;
                case 23: str = "Tango Accordion"; break;
                // Block 24..31, guitars.
                case 24: str = "Acoustic Guitar Nylon"; break;
                case 25: str = "Acoustic Guitar Steel"; break;
                case 26: str = "Electric Guitar Jazz"; break;
                case 27: str = "Electric Guitar Clean"; break;
                case 28: str = "Electric Guitar Muted"; break;
                case 29: str = "Overdriven Guitar"; break;
                case 30: str = "Distortion Guitar"; break;
                case 31: str = "Guitar Harmonics"; break;
                // Block 32..39, basses; for example 33 / 8 = 4.
                case 32: str = "Acoustic Bass"; break;
                case 33: str = "Electric Bass Finger"; break;
                case 34: str = "Electric Bass Pick"; break;
                case 35: str = "Fretless Bass"; break;
                case 36: str = "Slap Bass 1"; break;
                case 37: str = "Slap Bass 2"; break;
                case 38: str = "Synth Bass 1"; break;
                case 39: str = "Synth Bass2"; break;
                // Block 40..47, solo strings, ending with timpani.
                case 40: str = "Violin"; break;
                case 41: str = "Viola"; break;
                case 42: str = "Cello"; break;
                case 43: str = "Contrabass"; break;
                case 44: str = "Tremolo Strings"; break;
                case 45: str = "Pizzicato Strings"; break;
                case 46: str = "Orchestral Harp"; break;
                case 47: str = "Timpani"; break;
                // Block 48..55, ensembles and voices.
                case 48: str = "String Ensemble 1"; break;
                case 49: str = "String Ensemble 2"; break;
                case 50: str = "Synth Strings 1"; break;
                case 51: str = "Synth Strings 2"; break;
                case 52: str = "Voice Aahs"; break;
                case 53: str = "Voice Oohs"; break;
                case 54: str = "Synth Voice"; break;
                case 55: str = "Orchestra Hit"; break;
                // Block 56..63, brass.
                case 56: str = "Trumpet"; break;
                case 57: str = "Trombone"; break;
                case 58: str = "Tuba"; break;
                case 59: str = "Muted Trumpet"; break;
                case 60: str = "French Horn"; break;
                case 61: str = "Brass Section"; break;
                case 62: str = "Synth Brass 1"; break;
                case 63: str = "Synth Brass 2"; break;
                // Block 64..71, reeds.
                case 64: str = "Soprano Sax"; break;
                case 65: str = "Alto Sax"; break;
                case 66: str = "Tenor Sax"; break;
                case 67: str = "Baritone Sax"; break;
                case 68: str = "Oboe"; break;
                case 69: str = "English Horn"; break;
                case 70: str = "Bassoon"; break;
                case 71: str = "Clarinet"; break;
                // Block 72..79, pipes and flutes.
                case 72: str = "Piccolo"; break;
                case 73: str = "Flute"; break;
                case 74: str = "Recorder"; break;
                case 75: str = "Pan Flute"; break;
                case 76: str = "Blown Bottle"; break;
                case 77: str = "Shakuhachi"; break;
                case 78: str = "Whistle"; break;
                case 79: str = "Ocarina"; break;
                // Block 80..87, synth leads.
                case 80: str = "Lead 1 Square"; break;
                case 81: str = "Lead 2 Sawtooth"; break;
                case 82: str = "Lead 3 Calliope"; break;
                case 83: str = "Lead 4 Chiff"; break;
                case 84: str = "Lead 5 Charang"; break;
                case 85: str = "Lead 6 Voice"; break;
                case 86: str = "Lead 7 Fifths"; break;
                case 87: str = "Lead 8 Bass + Lead"; break;
                // Block 88..95, synth pads.
                case 88: str = "Pad 1 NewAge"; break;
                case 89: str = "Pad 2 Warm"; break;
                case 90: str = "Pad 3 Polysynth"; break;
                case 91: str = "Pad 4 Choir"; break;
                case 92: str = "Pad 5 Bowed"; break;
                case 93: str = "Pad 6 Metallic"; break;
                case 94: str = "Pad 7 Halo"; break;
                case 95: str = "Pad 8 Sweep"; break;
                // Block 96..103, synth effects.
                case 96: str = "Fx 1 Rain"; break;
                case 97: str = "Fx 2 Soundtrack"; break;
                case 98: str = "Fx 3 Crystal"; break;
                case 99: str = "Fx 4 Atmosphere"; break;
                case 100: str = "Fx 5 Brightness"; break;
                case 101: str = "Fx 6 Goblins"; break;
                case 102: str = "Fx 7 Echoes"; break;
                case 103: str = "Fx 8 SciFi"; break;
                // Block 104..111, ethnic instruments.
                case 104: str = "Sitar"; break;
                case 105: str = "Banjo"; break;
                case 106: str = "Shamisen"; break;
                case 107: str = "Koto"; break;
                case 108: str = "Kalimba"; break;
                case 109: str = "Bagpipe"; break;
                case 110: str = "Fiddle"; break;
                case 111: str = "Shanai"; break;
                // Block 112..119, percussive instruments.
                case 112: str = "Tinkle Bell"; break;
                case 113: str = "Agogo Bells"; break;
                case 114: str = "Steel Drums"; break;
                case 115: str = "Woodblock"; break;
                case 116: str = "Taiko Drum"; break;
                case 117: str = "Melodic Tom"; break;
                case 118: str = "Synth Drum"; break;
                case 119: str = "Reverse Cymbal"; break;
                // Block 120..127, sound effects; 127 is the highest index with a name.
                case 120: str = "Guitar Fret Noise"; break;
                case 121: str = "Breath Noise"; break;
                case 122: str = "Seashore"; break;
                case 123: str = "Bird Tweet"; break;
                case 124: str = "Telephone Ring"; break;
                case 125: str = "Helicopter"; break;
                case 126: str = "Applause"; break;
                case 127: str = "Gunshot"; break;
            }
            // Returns the name, or the empty default for any index outside 0..127.
            return str;
        }

        /// <summary>
        /// Get info from index of percussion sound name by General MIDI description
        /// </summary>
        /// <param name="index">A index from 35..81</param>
        /// <returns>The name of the percussion sound</returns>
        /// <remarks>Note the first 34 sound "notes" are undefined</remarks>
        public static string InfoPercussion(int index)
        {
            // Keys 0..34 and 82 upward have no case and return this empty string.
            string str = string.Empty;
            // Here the index is a key number rather than a program number: on a percussion part
            // the key selects the sound, for example key 38 gives "Acoustic Snare".
            switch (index)
            {
                // Lowest named key, 35.
                case 35: str = "Acoustic Bass Drum"; break;
                case 36: str = "Bass Drum 1"; break;
                case 37: str = "Side Stick"; break;
                case 38: str = "Acoustic Snare"; break;
                case 39: str = "Hand Clap"; break;
                case 40: str = "Electric Snare"; break;
                case 41: str = "Low Floor Tom"; break;
                case 42: str = "Closed Hi-Hat"; break;
                case 43: str = "High Floor Tom"; break;
                case 44: str = "Pedal Hi-Hat"; break;
                case 45: str = "Low Tom"; break;
                case 46: str = "Open Hi-Hat"; break;
                case 47: str = "Low-Mid Tom"; break;
                case 48: str = "Hi-Mid Tom"; break;
                case 49: str = "Crash Cymbal 1"; break;
                case 50: str = "High Tom"; break;
                case 51: str = "Ride Cymbal 1"; break;
                case 52: str = "Chinese Cymbal"; break;
                case 53: str = "Ride Bell"; break;
                case 54: str = "Tambourine"; break;
                case 55: str = "Splash Cymbal"; break;
                case 56: str = "Cowbell"; break;
                case 57: str = "Crash Cymbal 2"; break;
                case 58: str = "Vibraslap"; break;
                case 59: str = "Ride Cymbal 2"; break;
                case 60: str = "Hi Bongo"; break;
                case 61: str = "Low Bongo"; break;
                case 62: str = "Mute Hi Conga"; break;
                case 63: str = "Open Hi Conga"; break;
                case 64: str = "Low Conga"; break;
                case 65: str = "High Timbale"; break;
                case 66: str = "Low Timbale"; break;
                case 67: str = "High Agogo"; break;
                case 68: str = "Low Agogo"; break;
                case 69: str = "Cabasa"; break;
                case 70: str = "Maracas"; break;
                case 71: str = "Short Whistle"; break;
                case 72: str = "Long Whistle"; break;
                case 73: str = "Short Guiro"; break;
                case 74: str = "Long Guiro"; break;
                case 75: str = "Claves"; break;
                case 76: str = "Hi Wood Block"; break;
                case 77: str = "Low Wood Block"; break;
                case 78: str = "Mute Cuica"; break;
                case 79: str = "Open Cuica"; break;
                case 80: str = "Mute Triangle"; break;
                // Highest named key, 81; keys 82..127 stay empty.
                case 81: str = "Open Triangle"; break;
            }
            return str;
        }

        /// <summary>
        /// Builds a lookup array in which position i holds the name for program or key i; true
        /// fills it from InfoInstrument, false from InfoPercussion.
        /// </summary>
        public static string[] GetInstrumentPercussion(bool instrument)
        {
            // Size 128 matches the 7-bit MIDI data range 0..127; for percussion, 81 of the 128
            // slots (0..34 and 82..127) end up as empty strings, leaving 47 named entries.
            string[] array = new string[128];
            for (int i = 0; i < array.Length; i++)
            {
                // The flag is tested on every pass but never changes, so one call yields an array
                // of a single kind; for example with false, array[36] = "Bass Drum 1" and array[0]
                // = "".
                if (instrument)
                    array[i] = InfoInstrument(i);
                else
                    array[i] = InfoPercussion(i);
            }
            // A new array is allocated on each call, so a caller may change it without affecting
            // later calls.
            return array;
        }
    }
    #endregion
}
