using CoreAudioApi;
using static WaveFormat.Wave;
using Events;
using WaveMidiLib.MMSystem;

namespace Devices
{
    /// <summary>
    /// Base settings of an audio input device
    /// </summary>
    public abstract class WaveSettingsIn : WaveSettings
    {
        /// <summary>
        /// Lazily filled by derived classes; an unset format has wFormatTag 0, which callers use as
        /// the "not yet known" marker.
        /// </summary>
        public abstract WAVEFORMATEX DefaultWaveFormat
        {
            get;
        }

        public abstract bool IsFormatSupported(WAVEFORMATEX format);

        /// <summary>
        /// The callback receives the created device and a flag that the device passes on open and
        /// close.
        /// </summary>
        public abstract WaveInDeviceCoreAudioApi CreateDevice(Action<WaveInDeviceCoreAudioApi, bool> eventOpenClose);

        /// <summary>
        /// Base default claims volume support; the core audio override reports it only when the
        /// endpoint hardware does.
        /// </summary>
        public virtual bool SupportVolume
        {
            get { return true; }
        }

        public WaveSettingsIn()
        {
        }
    }

    /// <summary>
    /// Settings of a core audio input device
    /// </summary>
    public class WaveSettingsInCoreAudioApi : WaveSettingsIn
    {
        /// <summary>
        /// Resolved from _DeviceId; null when the id is empty or no active capture endpoint matches
        /// it.
        /// </summary>
        private MMDevice _Device;
        private string _DeviceId = null;


        private WAVEFORMATEX _DefaultWaveFormat;
       
        public override bool SupportVolume
        {
            get
            {
                if (_Device != null)
                {
                    // Only the hardware volume bit counts, so endpoints with software-only volume
                    // report false.
                    if ((_Device.AudioEndpointVolume.HardwareSupport & EndpointHardwareSupport.Volume) != 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Get input device with equal ID
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        private static MMDevice GetDevice(string deviceId)
        {
            MMDeviceEnumerator dev = new MMDeviceEnumerator();
            // Only active capture endpoints are searched, so a disabled or unplugged device yields
            // null even if its id is known.
            MMDeviceCollection ret = dev.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
            foreach (MMDevice d in ret)
                if (d.ID == deviceId)
                    return d;
            return null;
        }

        /// <summary>
        /// Gets the Windows core device reference
        /// </summary>
        /// <returns></returns>
        public MMDevice GetDevice()
        {
            return _Device;
        }

        /// <summary>
        /// Sets the windows core device reference ID
        /// </summary>
        public string DeviceId
        {
            get { return _DeviceId; }
            set
            {
                // Re-enumerating endpoints is skipped when the id is unchanged, so setting the
                // same id twice keeps the current device object.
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


        public override WAVEFORMATEX DefaultWaveFormat
        {
            get
            {
                // The mix format is read once and cached; a zero format tag means not yet read,
                // and with no device the zero-filled format is returned.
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
                        // Only rate, bit depth and channel count are taken from the mix format, so
                        // any channel mask or subformat from an extensible format is dropped.
                        _DefaultWaveFormat = WAVEFORMATEX.CreateFrom(format.SampleRate, (short)format.BitsPerSample, (short)format.Channels);
                    }
                }
                return _DefaultWaveFormat;
            }
        }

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
                    WaveMidiLib.Wave.WaveFormatExtensible sugested;
                    // Checked for shared mode only; the suggested closest format is discarded, so
                    // a near match still returns false.
                    return c.IsFormatSupported(AudioClientShareMode.Shared, new WaveMidiLib.Wave.WaveFormat(format.nSamplesPerSec, format.wBitsPerSample, format.nChannels), out sugested);
                }
            }
            // With no resolved device every format is reported unsupported.
            return false;
        }

        public WaveSettingsInCoreAudioApi()
        {
        }

        public WaveSettingsInCoreAudioApi(string id)
        {
            // Goes through the property so the endpoint lookup runs; an empty id leaves the device
            // null.
            DeviceId = id;
        }


        public override WaveInDeviceCoreAudioApi CreateDevice(Action<WaveInDeviceCoreAudioApi, bool> eventOpenClose)
        {

            // The device may be null here when the id did not resolve; this method does not check
            // it.
            return new WaveInDeviceCoreAudioApi(_Device, this, eventOpenClose);
        }

    

        public static WaveMidiLib.Wave.WaveFormat ConvertTo(WAVEFORMATEX fmt)
        {
            return new WaveMidiLib.Wave.WaveFormat(fmt.nSamplesPerSec, fmt.wBitsPerSample, fmt.nChannels);
        }

        public long GetDefaultLatency()
        {
            if (_Device != null)
            {
                using (AudioClient client = _Device.AudioClient)
                {
                    // DefaultDevicePeriod is in 100-nanosecond units, so dividing by 10000 gives
                    // whole milliseconds, truncated; 101587 becomes 10 ms.
                    return client.DefaultDevicePeriod / 10000;
                }
            }
            // -1 means no device is resolved.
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
