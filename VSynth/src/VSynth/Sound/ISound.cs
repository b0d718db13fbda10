namespace VSynth.Sound
{
    /// <summary>
    /// A sound document (a sound, a MIDI sound or a multi sound); the settings reach it through
    /// Message.
    /// </summary>
    public interface ISound : Events.IMessage
    {
    }
}
