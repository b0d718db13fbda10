using System.Collections.Generic;
using Events;
using static WaveFormat.Wave;

namespace Devices
{
    public abstract class WaveSettingsOut:WaveSettings
    {
        public double WaveBufferMsec = 200;
        public bool UseDefaultSettings=true;        

        public abstract WAVEFORMATEX DefaultWaveFormat { get;}
        public virtual bool SupportVolume { get { return true; } }

        public WaveSettingsOut() { }

        public abstract bool IsFormatSupported(WAVEFORMATEX format);

        public void CheckOut()
        {
            // The current setting is picked only when the list did not exist before Check, so a
            // user's earlier choice is kept.
            bool doInitialize=(WaveSettingList==null);
            Check();
            WAVEFORMATEX df = DefaultWaveFormat;
            // Ensures the device's default sample rate is always selectable, adding it once if
            // absent.
            if (!WaveSettingList.Exists(ws => df.nSamplesPerSec==ws.SampleRate))
                WaveSettingList.Add(new WaveSetting(df.nSamplesPerSec, df.wBitsPerSample, df.nChannels));
            if (doInitialize)
                CurrentWaveSetting = WaveSettingList.Find(ws => ws.SampleRate == df.nSamplesPerSec);
        }

        /// <summary>
        /// Returns a list of BitsPerSample values supported by current sound device when
        /// used with wave format defined by given sample rate and 16-bits stereo wave format.
        /// If specified sample rate is not supported or when there is no supported
        /// values, method returns empty list
        /// </summary>
        /// <param name="sampleRate">Sample rate to be used</param>
        /// <param name="addDefaultIfEmptyList">When true, method will add BitsPerSample
        /// of wave format created by DefaultWaveFormat when the list would be empty</param>
        public List<short> SupportedBitsPerSample(int sampleRate, bool addDefaultIfEmptyList)
        {
            List<short> result = new List<short>();
            WAVEFORMATEX wfe = WAVEFORMATEX.CreateFrom(sampleRate, 16, 2);
            if (IsFormatSupported(wfe)) result.Add(16);
            wfe.wBitsPerSample = 24;
            if (IsFormatSupported(wfe)) result.Add(wfe.wBitsPerSample);
            wfe.wBitsPerSample = 32;
            if (IsFormatSupported(wfe)) result.Add(wfe.wBitsPerSample);
            if (result.Count == 0) 
                if (addDefaultIfEmptyList) result.Add(DefaultWaveFormat.wBitsPerSample);
            return result;
        }

        /// <summary>
        /// Returns WAVEFORMATEX created from current setting, but not checks if returned value
        /// is supported by current sound device
        /// </summary>
        public WAVEFORMATEX SelectedWaveFormat()
        {
            WaveSetting ws = CurrentWaveSetting;
            WAVEFORMATEX defWF = DefaultWaveFormat;
            short bitsPerSample = ws.BitsPerSample;
            if (bitsPerSample == 0)
            {
                List<short> sbps = SupportedBitsPerSample(ws.SampleRate, true);
                // With no stored bit depth, the last entry of the ascending list (16, 24, 32) is
                // the highest supported one; the default is added so the list is never empty.
                bitsPerSample = sbps[sbps.Count - 1];
            }
            short channels = (ws.Channels == 0 ? defWF.nChannels : ws.Channels);
            return WAVEFORMATEX.CreateFrom(ws.SampleRate, bitsPerSample, channels);
        }
        /// <summary>
        /// Returns WAVEFORMATEX created from current setting, returns WAVEFORMATEX defined by
        /// DefaultWaveFormat method when value defined by current setting is not supported
        /// by current sound device
        /// </summary>
        public WAVEFORMATEX SelectedSupportedWaveFormat()
        {
            WAVEFORMATEX result = SelectedWaveFormat();
            if (!IsFormatSupported(result))
                result = DefaultWaveFormat;
            return result;
        }

        public static int GetWaveBufferBytesLength(WAVEFORMATEX waveformat, double waveBufferMsec)
        {
            // Bytes for the duration: rate * channels * bits * msec / 8000, e.g. 44100 * 2 * 16 *
            // 200 / 8000 = 35280.
            double dbl = ((double)waveformat.nSamplesPerSec * (double)waveformat.nChannels * waveformat.wBitsPerSample) * waveBufferMsec / 8000;
            int framesize = ((waveformat.nChannels ) * (waveformat.wBitsPerSample / 8));            
            // Rounds up to a whole frame; 35281 bytes with a 4-byte frame becomes 35284. A format
            // with fewer than 8 bits per sample gives a zero frame size and throws.
            int mod = -((int)dbl % framesize);
            if (mod < 0) mod += framesize;
            return (int)dbl + mod;          
        }
        public static int GetWaveBufferFramesLength(WAVEFORMATEX waveformat, int waveBufferBytesLength)
        {
            return waveBufferBytesLength / ((waveformat.wBitsPerSample >> 3) * waveformat.nChannels);            
        }

        public abstract WaveOutDevice CreateDevice(Events.Action<WaveOutDevice,bool> eventOpenClose);
    }
}
