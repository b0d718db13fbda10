using System;
using System.Threading;
using CoreAudioApi;
using static WaveFormat.Wave;

namespace Devices
{
    /// <summary>
    /// Windows core audio input: a shared-mode stream on the endpoint in its default format. The
    /// event is set for each packet recorded; the packets are read with GetBuffer and
    /// ReleaseBuffer while GetNextPacketSize is not 0.
    /// </summary>
    public class WaveInDeviceCoreAudioApi : IDisposable
    {
        /// <summary>
        /// 200 ms in 100-nanosecond units, as the default WaveBufferMsec of the output.
        /// </summary>
        private const long BufferDuration = 2000000;

        private Events.Action<WaveInDeviceCoreAudioApi, bool> _EventOpenClose;
        private WaveSettingsIn _WaveSettingsIn;
        private AudioClient _AudioClient;
        private AudioCaptureClient _AudioCaptureClient;
        private AutoResetEvent _DoneEvent;
        private bool _Started;

        public WaveSettingsIn WaveSettingsIn
        {
            get { return this._WaveSettingsIn; }
        }

        /// <summary>
        /// Opens the stream in the DefaultWaveFormat of the settings, the format the readers take
        /// the data in. Throws when device is null or the stream cannot be opened.
        /// </summary>
        public WaveInDeviceCoreAudioApi(MMDevice device, WaveSettingsIn waveSettingsIn, Events.Action<WaveInDeviceCoreAudioApi, bool> eventOpenClose)
        {
            if (device == null)
                throw new ArgumentNullException("device", "The audio input device was not found.");
            this._WaveSettingsIn = waveSettingsIn;
            this._EventOpenClose = eventOpenClose;

            WAVEFORMATEX fmt = waveSettingsIn.DefaultWaveFormat;
            this._AudioClient = device.AudioClient;
            try
            {
                this._AudioClient.Initialize(AudioClientShareMode.Shared, AudioClientStreamFlags.EventCallback, BufferDuration, 0, new WaveMidiLib.Wave.WaveFormat(fmt.nSamplesPerSec, fmt.wBitsPerSample, fmt.nChannels));
                this._DoneEvent = new AutoResetEvent(false);
                this._AudioClient.SetEventHandle(this._DoneEvent);
                this._AudioCaptureClient = this._AudioClient.AudioCaptureClient;
            }
            catch
            {
                this._AudioClient.Dispose();
                throw;
            }

            if (this._EventOpenClose != null)
                this._EventOpenClose(this, true);
        }

        public WaitHandle GetDoneEvent()
        {
            return this._DoneEvent;
        }

        public void Start()
        {
            if (!this._Started)
            {
                this._AudioClient.Start();
                this._Started = true;
            }
        }

        public void Stop()
        {
            if (this._Started)
            {
                this._AudioClient.Stop();
                this._Started = false;
            }
        }

        /// <summary>
        /// Frames the buffer holds.
        /// </summary>
        public uint BufferSizeFrames()
        {
            return (uint)this._AudioClient.BufferSize;
        }

        /// <summary>
        /// Frames of the next packet; 0 when none is waiting.
        /// </summary>
        public int GetNextPacketSize()
        {
            return this._AudioCaptureClient.GetNextPacketSize();
        }

        /// <summary>
        /// The next packet: numFramesAvailable frames, interleaved, in DefaultWaveFormat. With
        /// AudioClientBufferFlags.Silent in bufferFlags it is to be read as silence.
        /// </summary>
        public IntPtr GetBuffer(out int numFramesAvailable, out AudioClientBufferFlags bufferFlags)
        {
            return this._AudioCaptureClient.GetBuffer(out numFramesAvailable, out bufferFlags);
        }

        /// <summary>
        /// Frees the packet read; numFramesRead is its whole size, or 0 to read it again.
        /// </summary>
        public void ReleaseBuffer(IntPtr buffer, int numFramesRead)
        {
            this._AudioCaptureClient.ReleaseBuffer(numFramesRead);
        }

        /// <summary>
        /// Closes the stream and reports the close; a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this._AudioClient != null)
            {
                this._AudioClient.Dispose();
                this._AudioClient = null;
                this._Started = false;
                this._DoneEvent.Close();
                if (this._EventOpenClose != null)
                    this._EventOpenClose(this, false);
            }
        }
    }
}
