namespace VSynth
{
    /// <summary>
    /// Message numbers that the application sends to a sound through Events.IMessage.Message.
    /// </summary>
    public enum Msg
    {
        /// <summary>
        /// The route names of the MIDI out settings changed; param is null.
        /// </summary>
        Midi_RefreshRouteName = 0xFF00,
        /// <summary>
        /// param is a bool: true opens the sound's MIDI out route again, false drops its device.
        /// </summary>
        Midi_OpenMidiOut = 0xFF01
    }
}
