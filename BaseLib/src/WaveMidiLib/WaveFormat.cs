namespace WaveMidiLib.Wave
{
    /// <summary>
    /// Integer PCM format of an audio stream: the mix format of an audio endpoint and the format
    /// asked of it.
    /// </summary>
    public class WaveFormat
    {
        public int SampleRate { get; private set; }
        public int BitsPerSample { get; private set; }
        public int Channels { get; private set; }

        /// <summary>
        /// Bytes of one frame, e.g. 4 for 16-bit stereo.
        /// </summary>
        public int BlockAlign
        {
            get { return Channels * (BitsPerSample / 8); }
        }

        public WaveFormat(int sampleRate, int bitsPerSample, int channels)
        {
            SampleRate = sampleRate;
            BitsPerSample = bitsPerSample;
            Channels = channels;
        }

        public override string ToString()
        {
            return SampleRate + " Hz, " + BitsPerSample + " bit, " + Channels + " channels";
        }
    }

    /// <summary>
    /// Format an endpoint suggests when the one asked of it is not supported.
    /// </summary>
    public class WaveFormatExtensible : WaveFormat
    {
        public WaveFormatExtensible(int sampleRate, int bitsPerSample, int channels)
            : base(sampleRate, bitsPerSample, channels)
        {
        }
    }
}
