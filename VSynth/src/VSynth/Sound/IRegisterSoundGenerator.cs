namespace VSynth.Sound
{
    /// <summary>
    /// Where a sound hands in its generator to be played (SoundsWorkerThread); the sound id is the
    /// key.
    /// </summary>
    public interface IRegisterSoundGenerator
    {
        /// <summary>
        /// True while a generator is registered or still played for the sound id.
        /// </summary>
        bool SoundGeneratorExist(int id);

        /// <summary>
        /// Plays soundGenerator for the sound id from now on, in place of the one before; null
        /// stops the sound.
        /// </summary>
        void SoundGeneratorUpdate(int id, ISoundGenerator soundGenerator);
    }
}
