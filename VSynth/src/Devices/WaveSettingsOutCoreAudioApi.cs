using CoreAudioApi;
using static WaveFormat.Wave;
using Events;
using WaveMidiLib.MMSystem;

namespace Devices
{
    /// <summary>
    /// Settings of a core audio output device
    /// </summary>
    public class WaveSettingsOutCoreAudioApi : WaveSettingsOut
    {
        /// <summary>
        /// Resolved from _DeviceId; null when the id is empty or no active render endpoint matches
        /// it.
        /// </summary>
        private MMDevice _Device = null;
        
        private string _DeviceId = null;

        private WAVEFORMATEX _DefaultWaveFormat;

        /// <summary>
        /// Get output device with equal ID
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        private static MMDevice GetDevice(string deviceId)
        {
            MMDeviceEnumerator dev = new MMDeviceEnumerator();
            // Only active render endpoints are searched, so a disabled or unplugged device yields
            // null.
            MMDeviceCollection ret = dev.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active);
            foreach (MMDevice d in ret)
                if (d.ID == deviceId)
                    return d;
            return null;
        }

        /// <summary>
        /// Windows Core audio device reference
        /// </summary>
        /// <returns></returns>
        public MMDevice GetDevice()
        {
            return _Device;
        }

        /// <summary>
        /// Windows Core audio device reference ID
        /// </summary>
        public string DeviceId
        {
            get { return _DeviceId; }
            set
            {
                // The lookup runs only when the id actually changes.
                if (value != _DeviceId)
                {
                    _DeviceId = value;
                    _DefaultWaveFormat = default(WAVEFORMATEX);
                    if (string.IsNullOrEmpty(_DeviceId))
                        _Device = null;
                    else
                        _Device = GetDevice(_DeviceId);
                }
            }
        }

        public override bool SupportVolume
        {
            get
            {
                if (_Device != null)
                {
                    // Only the hardware volume bit counts; software-only endpoint volume reports
                    // false.
                    if ((_Device.AudioEndpointVolume.HardwareSupport & EndpointHardwareSupport.Volume) != 0)
                        return true;
                }
                return false;
            }
        }

        public override WAVEFORMATEX DefaultWaveFormat
        {
            get
            {
                // Read once and cached; wFormatTag 0 means not yet read, and without a device the
                // zero-filled format is returned.
                if (_DefaultWaveFormat.wFormatTag == 0 && _Device != null)
                {
                    // Direct_EX version 11.0.97.4 has the Statement that should
                    // not use AudioClient with WASAPI on the DEFAULT device without initialising
                    // the client.
                    // This mean that first AudioClient.IsFormatSupported and
                    // thereafter it was not allowed to use AudioClient.Initialize.
                    // Solution:
                    // Use a new object
                    using (AudioClient client = _Device.AudioClient)
                    {
                        WaveMidiLib.Wave.WaveFormat format = client.MixFormat;
                        // Only rate, bits and channels survive; an extensible mix format loses its
                        // channel mask and subformat here.
                        _DefaultWaveFormat = WAVEFORMATEX.CreateFrom(format.SampleRate, (short)format.BitsPerSample, (short)format.Channels);
                    }
                }
                return _DefaultWaveFormat;
            }
        }

        /// <summary>
        /// If WaveFormat is supported
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public override bool IsFormatSupported(WAVEFORMATEX format)
        {
            if (_Device != null)
            {
                // Direct_EX version 11.0.97.4 has the Statement that should
                // not use AudioClient with WASAPI on the DEFAULT device without initialising
                // the client.
                // This mean that first AudioClient.IsFormatSupported and
                // thereafter it was not allowed to use AudioClient.Initialize.
                // Solution:
                // Use a new object
                using (AudioClient c = _Device.AudioClient)
                {
                    WaveMidiLib.Wave.WaveFormatExtensible sugestedFormat;
                    // Shared mode only, and the closest-match suggestion is ignored, so only an
                    // exact match returns true.
                    return c.IsFormatSupported(AudioClientShareMode.Shared, new WaveMidiLib.Wave.WaveFormat(format.nSamplesPerSec, format.wBitsPerSample, format.nChannels), out sugestedFormat);
                }
            }
            return false;
        }

        public WaveSettingsOutCoreAudioApi()
        { }

        public WaveSettingsOutCoreAudioApi(string id)
        {
            // Uses the property setter so the endpoint is resolved immediately.
            DeviceId = id;
        }

        public override WaveOutDevice CreateDevice(Action<WaveOutDevice, bool> eventOpenClose)
        {

            // The device passed on may be null if the id was not found.
            return new WaveOutDeviceCoreAudioApi(_Device, this, eventOpenClose);
        }

      

        /// <summary>
        /// Convert from WAVEFORMATEX object
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static WaveMidiLib.Wave.WaveFormat ConvertTo(WAVEFORMATEX fmt)
        {
            return new WaveMidiLib.Wave.WaveFormat(fmt.nSamplesPerSec, fmt.wBitsPerSample, fmt.nChannels);
        }

        /// <summary>
        /// Gets the default latency
        /// </summary>
        /// <returns></returns>
        public long GetDefaultLatency()
        {
            if (_Device != null)
            {
                using (AudioClient client = _Device.AudioClient)
                {
                    // 100-nanosecond units to whole milliseconds, truncated: 30000 becomes 3 ms.
                    return client.DefaultDevicePeriod / 10000;
                }
            }
            // -1 signals that no device is resolved.
            return -1;
        }

        public override string ToString()
        {
            if (_Device == null)
                return "Unknown Device";
            return _Device.FriendlyName;
        }
    }
}
