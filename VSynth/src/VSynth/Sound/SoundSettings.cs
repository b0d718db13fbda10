/*
 * Holds sound settings, which for now consist only of the MIDI-out settings.
 */
namespace VSynth.Sound
{
  public class SoundSettings
  {
    /// <summary>
    /// Null until it is assigned.
    /// </summary>
    public IMidiOutSoundSettings MidiOut;
  }
}
