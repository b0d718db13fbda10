using System;
using System.Threading;
using CoreAudioApi;

namespace Devices
{
    /// <summary>
    /// Windows core audio output: a shared-mode stream on the endpoint in the format of the
    /// settings, whose event is set each time the endpoint has taken frames from the buffer.
    /// </summary>
    public class WaveOutDeviceCoreAudioApi : WaveOutDevice
    {
        private Events.Action<WaveOutDevice, bool> _EventOpenClose;
        private AudioClient _AudioClient;
        private AudioRenderClient _AudioRenderClient;
        private AutoResetEvent _DoneEvent;
        private bool _Started;

        /// <summary>
        /// Opens the stream in the format the sound thread writes: the device's default format, or
        /// the selected one. Throws when device is null or the stream cannot be opened.
        /// </summary>
        public WaveOutDeviceCoreAudioApi(MMDevice device, WaveSettingsOutCoreAudioApi waveSettingsOut, Events.Action<WaveOutDevice, bool> eventOpenClose)
            : base(waveSettingsOut)
        {
            if (device == null)
                throw new ArgumentNullException("device", "The audio output device was not found.");
            this._EventOpenClose = eventOpenClose;

            WaveMidiLib.Wave.WaveFormat format = WaveSettingsOutCoreAudioApi.ConvertTo(waveSettingsOut.UseDefaultSettings ? waveSettingsOut.DefaultWaveFormat : waveSettingsOut.SelectedSupportedWaveFormat());
            this._AudioClient = device.AudioClient;
            try
            {
                // WaveBufferMsec in 100-nanosecond units.
                this._AudioClient.Initialize(AudioClientShareMode.Shared, AudioClientStreamFlags.EventCallback, (long)(waveSettingsOut.WaveBufferMsec * 10000), 0, format);
                this._DoneEvent = new AutoResetEvent(false);
                this._AudioClient.SetEventHandle(this._DoneEvent);
                this._AudioRenderClient = this._AudioClient.AudioRenderClient;
            }
            catch
            {
                this._AudioClient.Dispose();
                throw;
            }

            if (this._EventOpenClose != null)
                this._EventOpenClose(this, true);
        }

        public override WaitHandle GetDoneEvent()
        {
            return this._DoneEvent;
        }

        public override bool Started
        {
            get { return this._Started; }
        }

        public override void Start()
        {
            if (!this._Started)
            {
                this._AudioClient.Start();
                this._Started = true;
            }
        }

        /// <summary>
        /// Halts the stream; the frames not played yet stay in the buffer.
        /// </summary>
        public override void Stop()
        {
            if (this._Started)
            {
                this._AudioClient.Stop();
                this._Started = false;
            }
        }

        public override uint BufferSizeFrames()
        {
            return (uint)this._AudioClient.BufferSize;
        }

        public override uint CurrentPadding()
        {
            return (uint)this._AudioClient.CurrentPadding;
        }

        public override IntPtr GetBuffer(uint numFramesRequested)
        {
            return this._AudioRenderClient.GetBuffer((int)numFramesRequested);
        }

        public override void ReleaseBuffer(IntPtr buffer, uint numFramesWritten)
        {
            this._AudioRenderClient.ReleaseBuffer((int)numFramesWritten, AudioClientBufferFlags.None);
        }

        /// <summary>
        /// Closes the stream and reports the close; a second call does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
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
