// Stand-in for the Windows Core Audio endpoint volume (IAudioEndpointVolume): a stored level whose change is notified.
using System;
using System.Threading;

namespace CoreAudioApi
{
    [Flags]
    public enum EndpointHardwareSupport
    {
        Volume = 1,
        Mute = 2,
        Meter = 4
    }

    public class AudioVolumeNotificationData
    {
        public float MasterVolume { get; private set; }

        internal AudioVolumeNotificationData(float masterVolume)
        {
            MasterVolume = masterVolume;
        }
    }

    public delegate void AudioEndpointVolumeNotificationDelegate(AudioVolumeNotificationData data);

    public class AudioEndpointVolume
    {
        private readonly object _Lock = new object();
        private float _MasterVolume = 1f;

        /// <summary>
        /// Raised on a pool thread after each change of the level, as Core Audio raises it on its own thread.
        /// </summary>
        public event AudioEndpointVolumeNotificationDelegate OnVolumeNotification;

        internal AudioEndpointVolume()
        {
        }

        public EndpointHardwareSupport HardwareSupport
        {
            get { return EndpointHardwareSupport.Volume; }
        }

        /// <summary>
        /// Level from 0 to 1.
        /// </summary>
        public float MasterVolumeLevelScalar
        {
            get
            {
                lock (_Lock)
                    return _MasterVolume;
            }
            set
            {
                if (value < 0f || value > 1f)
                    throw new ArgumentOutOfRangeException("value", value, "The level lies between 0 and 1.");
                lock (_Lock)
                {
                    if (value == _MasterVolume)
                        return;
                    _MasterVolume = value;
                }
                AudioEndpointVolumeNotificationDelegate handler = OnVolumeNotification;
                if (handler != null)
                {
                    AudioVolumeNotificationData data = new AudioVolumeNotificationData(value);
                    ThreadPool.QueueUserWorkItem(state => handler(data));
                }
            }
        }
    }
}
