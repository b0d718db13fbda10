namespace MIDI
{
	/// <summary>
	/// Takes MIDI short messages: a status byte and its two data bytes.
	/// </summary>
	public interface IMidiMessage
	{
		void MidiMessage(byte status, byte data1, byte data2);
	}
}
