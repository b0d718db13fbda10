namespace Devices
{
    using MMSystem;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Threading;
    using System.Windows.Forms;
    using WaveFormat;
    using Events;

    /// <summary>
    /// An open audio output. The sound thread waits on GetDoneEvent, asks GetBuffer for
    /// BufferSizeFrames() - CurrentPadding() frames, fills them with interleaved stereo integer PCM
    /// and hands them back with ReleaseBuffer.
    /// </summary>
    public abstract class WaveOutDevice : IDisposable
    {
        protected WaveSettingsOut _WaveSettingsOut;

        /// <summary>
        /// The settings the device was created from; null for a device made without them.
        /// </summary>
        public WaveSettingsOut WaveSettingsOut
        {
            get { return this._WaveSettingsOut; }
        }

        protected WaveOutDevice(WaveSettingsOut waveSettingsOut)
        {
            this._WaveSettingsOut = waveSettingsOut;
        }

        /// <summary>
        /// Set when the device has room for more frames.
        /// </summary>
        public abstract WaitHandle GetDoneEvent();

        public abstract bool Started { get; }

        public abstract void Start();

        public abstract void Stop();

        /// <summary>
        /// Frames the device buffer holds.
        /// </summary>
        public abstract uint BufferSizeFrames();

        /// <summary>
        /// Frames written and not played yet.
        /// </summary>
        public abstract uint CurrentPadding();

        public abstract IntPtr GetBuffer(uint numFramesRequested);

        public abstract void ReleaseBuffer(IntPtr buffer, uint numFramesWritten);

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// MMSystem waveOut
    /// </summary>
    public class WaveOutDeviceMMSystem : WaveOutDevice
    {
        /// <summary>
        /// StdCall matches the convention waveOut uses for CALLBACK_FUNCTION.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        private delegate void EventDriverCallback(IntPtr hdrvr, uint uMsg, IntPtr dwInstance, IntPtr dwParam1, IntPtr dwParam2);

        private Events.Action<WaveOutDevice, bool> WaveOutOpenClose;

        /// <summary>
        /// Kept in a field for the device's lifetime. The native side holds only the function
        /// pointer, so a collected delegate would leave it calling freed code.
        /// </summary>
        private EventDriverCallback DriverCallback;

        private IntPtr _Handle = IntPtr.Zero;

        private uint _BufferSizeFrames;

        /// <summary>
        /// One count per buffer; see the constructor.
        /// </summary>
        private Semaphore _DoneEvent;

        public override System.Threading.WaitHandle GetDoneEvent()
        {
            return this._DoneEvent;
        }

        private WaveBuffer WaveBuffer1;
        private WaveBuffer WaveBuffer2;

        /// <summary>
        /// 
        /// Da diese und nur diese Klasse sehr fix in der Timemessung funktioniert mus als Warte/Puffer
        /// die MMSystemThread Klasse verwendet werden.
        /// 
        /// </summary>
        /// <param name="deviceId">Only wodMessage, widMessage, wodGetDevCaps, wodGetNumDevs available.
        /// If 0 or ((UINT)-1) (default device) is later specified in the device parameter of waveInOpen,
        /// the device that hosts the mapper coincides with the wave device. The default device may not be 0;
        /// try a valid device first. If 0 (default device) is later specified in the device parameter of
        /// waveOutOpen or waveInOpen, the device that hosts the mapper coincides with the wave device. 
        /// The default device may not be 0; try a valid device first.</param>
        /// <param name="waveSettingsOut"></param>
        public WaveOutDeviceMMSystem(uint deviceId, WaveSettingsOut waveSettingsOut, Events.Action<WaveOutDevice, bool> eventWaveOutOpenClose)
            : base(waveSettingsOut)
        {
            this.WaveOutOpenClose = eventWaveOutOpenClose;
            this.DriverCallback = this.waveOutProc;
            WaveFormat.Wave.WAVEFORMATEX wFmt = this._WaveSettingsOut.SelectedSupportedWaveFormat();
            // Mit CREATE_NEW_THREAD funktioniert es nicht. War schon einmal der Fall als Wave.cs das erste mal implementiert wurde.
            var e = WaveOut.waveOutOpen(out this._Handle, deviceId, ref wFmt, Marshal.GetFunctionPointerForDelegate(this.DriverCallback), IntPtr.Zero, 0x00030000u); // CALLBACK_FUNCTION
            WaveOut.ThrowExceptionForHR(e);

            // Starts at 0 and is released once per MM_WOM_DONE. The maximum of 2 matches the two
            // buffers, which can both be done at once.
            this._DoneEvent = new Semaphore(0, 2);

            // The byte length follows WaveBufferMsec and the selected format, and the frame count
            // is derived from that byte length.
            int bufferByteLength = WaveSettingsOut.GetWaveBufferBytesLength(wFmt, waveSettingsOut.WaveBufferMsec);
            this._BufferSizeFrames = (uint)WaveSettingsOut.GetWaveBufferFramesLength(wFmt, bufferByteLength);

            // Both buffers are zeroed and queued here, so silence plays from construction on and
            // Start has nothing to do. waveOutProc maps a header's dwUser 0 to WaveBuffer1 and any
            // other value to WaveBuffer2.
            this.WaveBuffer1 = new WaveBuffer(bufferByteLength, 0);
            this.WaveBuffer1.StructToPtr();
            this.WaveBuffer1.SetBufferToZero();
            this.PrepareBuffer(this.WaveBuffer1.IntPtrWaveHdr);
            this.AddBuffer(this.WaveBuffer1.IntPtrWaveHdr);

            this.WaveBuffer2 = new WaveBuffer(bufferByteLength, 1);
            this.WaveBuffer2.StructToPtr();
            this.WaveBuffer2.SetBufferToZero();
            this.PrepareBuffer(this.WaveBuffer2.IntPtrWaveHdr);
            this.AddBuffer(this.WaveBuffer2.IntPtrWaveHdr);
        }

        /// <summary>
        /// Closes the device if Dispose was never called.
        /// </summary>
        ~WaveOutDeviceMMSystem()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// True while the device is open.
        /// </summary>
        public override bool Started
        {
            get { return this._Handle != IntPtr.Zero; }
        }

        public override void Start()
        {
        }

        /// <summary>
        /// Stops the playback and returns all buffers.
        /// </summary>
        public override void Stop()
        {
            // waveOutReset stops playback and marks the pending buffers done, which raises
            // MM_WOM_DONE for each.
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutReset(this._Handle));
        }

        public void ReStart()
        {
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutRestart(this._Handle));
        }

        /// <summary>
        /// The maximum number of frames that can be stored in the buffer shared with the audio endpoint device.
        /// Bufferlength in Frame.
        /// The frame size is equal to the number of bits per sample times the number of channels. For example,
        /// the frame size is 8 bytes for 16-bit, two-channel PCM. 
        /// </summary>
        public override uint BufferSizeFrames()
        {
            return this._BufferSizeFrames;
        }

        /// <summary>
        /// Always 0 becouse max one buffer is playing.
        /// </summary>
        public override uint CurrentPadding()
        {
            return 0;
        }

        /// <summary>
        /// Callers should wait on GetDoneEvent first, because the second buffer is returned without
        /// checking its done flag. numFramesRequested is ignored and the whole buffer is handed
        /// out.
        /// </summary>
        public override IntPtr GetBuffer(uint numFramesRequested)
        {
            if ((this.WaveBuffer1.WaveHdr.dwFlags & WaveFormat.Wave.WAVEHDR_FLAGS.WHDR_DONE) != 0)
            {
                return this.WaveBuffer1.WaveHdr.lpData;
            }
            else
            {
                // Zweiter Puffer (ist schon erledigt)
                return this.WaveBuffer2.WaveHdr.lpData;
            }
        }

        /// <summary>
        /// Clears the done flag and queues the buffer again. Any pointer other than the first
        /// buffer's data is treated as the second buffer. numFramesWritten is ignored, so the full
        /// buffer plays.
        /// </summary>
        public override void ReleaseBuffer(IntPtr buffer, uint numFramesWritten)
        {
            if (this.WaveBuffer1.WaveHdr.lpData == buffer)
            {
                this.WaveBuffer1.WaveHdr.dwFlags &= ~WaveFormat.Wave.WAVEHDR_FLAGS.WHDR_DONE;
                this.AddBuffer(this.WaveBuffer1.IntPtrWaveHdr);
            }
            else
            {
                this.WaveBuffer2.WaveHdr.dwFlags &= ~WaveFormat.Wave.WAVEHDR_FLAGS.WHDR_DONE;
                this.AddBuffer(this.WaveBuffer2.IntPtrWaveHdr);
            }
        }

        public void GetPosition(ref WaveFormat.Wave.MMTIME wti)
        {
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutGetPosition(this._Handle, ref wti, WaveFormat.Wave.MMTIME.Size()));
        }

        public void PrepareBuffer(IntPtr wbuf)
        {
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutPrepareHeader(this._Handle, wbuf, WaveFormat.Wave.WAVEHDR.Size()));
        }

        public void AddBuffer(IntPtr wbuf)
        {
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutWrite(this._Handle, wbuf, WaveFormat.Wave.WAVEHDR.Size()));
        }

        public void UnprepareBuffer(IntPtr wbuf)
        {
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutUnprepareHeader(this._Handle, wbuf, WaveFormat.Wave.WAVEHDR.Size()));
        }

        /// <summary>
        /// Set the volume for a device.
        /// </summary>
        /// <param name="left">Device to changhe: 0 till 100 for Volume</param>
        /// <param name="right">Device to changhe: 0 till 100 for Volume</param>
        public void SetVolume(double left, double right)
        {
            uint devId = 0;
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutGetID(this._Handle, ref devId));
            SetVolume(devId, left, right);
        }

        /// <summary>
        /// Set the volume for a device.
        /// </summary>
        /// <param name="deviceId">Device to changhe</param>
        /// <param name="left">Device to changhe: 0 till 100 for Volume</param>
        /// <param name="right">Device to changhe: 0 till 100 for Volume</param>
        public static void SetVolume(uint deviceId, double left, double right)
        {
            // 0..100 maps to 0..0xFFFF, with left in the low word and right in the high word. Left
            // 50 and right 100 give 32767 + (65535 << 16) = 0xFFFF7FFF.
            uint l = (uint)((double)left * ((double)0xffff) / (double)100); // 100 = left ((DWORD)(thisVol * 0xffff) / 100);
            uint r = (uint)((uint)((double)right * ((double)0xffff) / (double)100) << 16); // 100 = right ((DWORD)(thisVol * 0xffff) / 100);
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutSetVolume(deviceId, l + r));
        }

        /// <summary>
        /// Get the volume for a device.
        /// </summary>
        /// <returns>Device to changhe: 0 till 100 for Volume</returns>
        public void GetVolume(out double left, out double right)
        {
            uint devId = 0;
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutGetID(this._Handle, ref devId));
            GetVolume(devId, out left, out right);
        }

        /// <summary>
        /// Get the volume for a device.
        /// </summary>
        /// <param name="deviceId">Device to changhe</param>
        /// <returns>Device to changhe: 0 till 100 for Volume</returns>
        public static void GetVolume(uint deviceId, out double left, out double right)
        {
            uint dwVolume;
            WaveOut.ThrowExceptionForHR(WaveOut.waveOutGetVolume(deviceId, out dwVolume));
            // 100 (uint)((PlayerVolumeLeft * 65535 / nVolumes) + (PlayerVolumeRight * 65535 / nVolumes) * 0x00010000);
            left = ((((uint)dwVolume) & 0x0000ffff) / (double)0xffff) * 100;
            right = (((((uint)dwVolume) >> 16) & 0x0000ffff) / (double)0xffff) * 100;
        }

        /// <summary>
        /// Runs on the driver's callback thread, not the caller's. For done buffers it only sets a
        /// flag and releases the semaphore.
        /// </summary>
        private void waveOutProc(IntPtr hwo, uint uMsg, IntPtr dwInstance, IntPtr dwParam1, IntPtr dwParam2)
        {
            switch ((WaveFormat.Wave.CALLBACKMSG)uMsg)
            {
                case WaveFormat.Wave.CALLBACKMSG.MM_WOM_OPEN:
                    if (this.WaveOutOpenClose != null)
                        this.WaveOutOpenClose(this, true);
                    break;
                case WaveFormat.Wave.CALLBACKMSG.MM_WOM_CLOSE:
                    if (this.WaveOutOpenClose != null)
                        this.WaveOutOpenClose(this, false);
                    break;
                case WaveFormat.Wave.CALLBACKMSG.MM_WOM_DONE:
                    // dwParam1 points to the header that finished. It is copied only to read
                    // dwUser.
                    WaveFormat.Wave.WAVEHDR wHdr = (WaveFormat.Wave.WAVEHDR)(System.Runtime.InteropServices.Marshal.PtrToStructure(dwParam1, typeof(WaveFormat.Wave.WAVEHDR)));
                    if (wHdr.dwUser == 0)
                        this.WaveBuffer1.WaveHdr.dwFlags |= WaveFormat.Wave.WAVEHDR_FLAGS.WHDR_DONE;
                    else
                        this.WaveBuffer2.WaveHdr.dwFlags |= WaveFormat.Wave.WAVEHDR_FLAGS.WHDR_DONE;

                    // Done + Puffer verfügbar.
                    this._DoneEvent.Release();
                    break;
            }
        }

        /// <summary>
        /// The reset returns the buffers first, then the device is closed, and only then are the
        /// buffers freed. Errors are swallowed so the finalizer path never throws. Zeroing the
        /// handle makes a second call do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._Handle != IntPtr.Zero)
                {
                    this.Stop();
                    WaveOut.ThrowExceptionForHR(WaveOut.waveOutClose(this._Handle));
                    this._Handle = IntPtr.Zero;
                    this._DoneEvent.Close();
                    this.WaveBuffer1.Dispose();
                    this.WaveBuffer2.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get a list of all sound device for output.
        /// </summary>
        public static Dictionary<uint, WaveOut.WAVEOUTCAPSW> GetAllDevices()
        {
            // Returns null, not an empty dictionary, when there are no devices. Keys are device
            // indices, and the first failing query throws.
            Dictionary<uint, WaveOut.WAVEOUTCAPSW> listDevice = null;
            uint iNumDevs = WaveOut.waveOutGetNumDevs();
            for (uint i = 0; i < iNumDevs; i++)
            {
                WaveOut.WAVEOUTCAPSW d = new WaveOut.WAVEOUTCAPSW();
                var e = WaveOut.waveOutGetDevCapsW(i, ref d, WaveOut.WAVEOUTCAPSW.Size());
                WaveOut.ThrowExceptionForHR(e);
                if (listDevice == null)
                    listDevice = new Dictionary<uint, WaveOut.WAVEOUTCAPSW>();
                listDevice[i] = d;
            }
            return listDevice;
        }
    }

    /// <summary>
    /// In case one wants to use an audio buffering thread in conjunction with MMSystem, the following is an example
    /// of an OnFillBufferDelegate:
    /// void MyAudioBufferingThread::WaveOutOutputter(Object* sender, WaveOutDeviceMMSystem* waveOutDevice, WaveBuffer* buffer)
    /// </summary>
    public class WaveOutDeviceThreadMMSystem : WaveOutDevice
    {
        public delegate void EventOpenClose(WaveOutDeviceThreadMMSystem sender, WaveOutDeviceMMSystem waveOutDevice, bool open);
        public EventOpenClose OnOpenClose;

        public delegate void EventFillBuffer(WaveOutDeviceThreadMMSystem sender, WaveOutDeviceMMSystem waveOutDevice, MMSystem.WaveBuffer buffer);
        public EventFillBuffer OnFillBuffer;

        private WaveFormat.Wave.WAVEFORMATEX _WAVEFORMATEX;
        private uint _DeviceId;
        private System.Threading.AutoResetEvent _CloseEvent;
        private System.Threading.Semaphore _DoneEvent;
        private System.Threading.Thread _Thread;
        /// <summary>
        /// Two buffers, matching the semaphore maximum of 2.
        /// </summary>
        public MMSystem.WaveBuffer[] WaveBuffers = new MMSystem.WaveBuffer[2];

        public override System.Threading.WaitHandle GetDoneEvent()
        {
            return this._DoneEvent;
        }

        public WaveOutDeviceThreadMMSystem(uint deviceId, WaveFormat.Wave.WAVEFORMATEX wfmt, int waveBufferSize)
            : base(null)
        {
            this._DeviceId = deviceId;
            this._WAVEFORMATEX = wfmt;

            this.WaveBuffers[0] = new MMSystem.WaveBuffer(waveBufferSize, 0);
            this.WaveBuffers[1] = new MMSystem.WaveBuffer(waveBufferSize, 1);

            this.WaveBuffers[0].StructToPtr();
            this.WaveBuffers[1].StructToPtr();
        }

        public override bool Started
        {
            get { return this._Thread != null && this._Thread.IsAlive; }
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }

        /// <summary>
        /// Starts the thread only once; a second call while it runs does nothing.
        /// </summary>
        public void Open(object parameter)
        {
            if (this._Thread == null)
            {
                this._CloseEvent = new System.Threading.AutoResetEvent(false);
                this._DoneEvent = new System.Threading.Semaphore(0, 2);
                this._Thread = new System.Threading.Thread(this.ThreadFunction);
                // VB hat hier noch Sync aber wird nicht verwendet.
                this._Thread.Name = "MMSystemWaveOutDevice";
                // Highest priority, so the refill loop is scheduled ahead of normal threads.
                this._Thread.Priority = System.Threading.ThreadPriority.Highest;
                this._Thread.Start(parameter);
            }
        }

        /// <summary>
        /// Signals the close event and blocks until the thread has left its loop.
        /// </summary>
        public void Close()
        {
            if (this._Thread != null)
            {
                this._CloseEvent.Set();
                this._Thread.Join();
                this._Thread = null;
            }
        }

        /// <summary>
        /// Need for WaveRecorder
        /// </summary>
        public override uint BufferSizeFrames()
        {
            return 0;
        }

        /// <summary>
        /// Need for WaveRecorder
        /// </summary>
        public override uint CurrentPadding()
        {
            return 0;
        }

        public override System.IntPtr GetBuffer(uint numFramesRequested)
        {
            return System.IntPtr.Zero;
        }

        public override void ReleaseBuffer(System.IntPtr buffer, uint numFramesWritten)
        {
        }

        /// <summary>
        /// The thread is stopped before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.Close();
            base.Dispose(disposing);
        }

        private void ThreadFunction(object obj)
        {
            MMSystem.WaveBuffer waveBuffer = null;
            Devices.WaveOutDeviceMMSystem waveOut = null;
            try
            {
                waveOut.PrepareBuffer(this.WaveBuffers[0].IntPtrWaveHdr);
                waveOut.PrepareBuffer(this.WaveBuffers[1].IntPtrWaveHdr);

                this.OnFillBuffer(this, waveOut, null);// allenfalls besser einzeln aufrufen.

                waveOut.Start();
                // WaitAny reports the lowest signalled index, so the close event at index 0 wins
                // over a pending done signal.
                WaitHandle[] events = new WaitHandle[] { this._CloseEvent, this._DoneEvent };
                int waitResult = -1;
                while (waitResult != 0)
                {
                    waitResult = WaitHandle.WaitAny(events);
                    if (waitResult == 1)
                    {
                        lock (this.WaveBuffers)
                        {
                            // Refills the first buffer marked done. Its flag is cleared before
                            // filling, and the buffer is queued again outside the lock.
                            waveBuffer = ((this.WaveBuffers[0].WaveHdr.dwFlags & WaveFormat.Wave.WAVEHDR_FLAGS.WHDR_DONE) == WaveFormat.Wave.WAVEHDR_FLAGS.WHDR_DONE) ? this.WaveBuffers[0] : this.WaveBuffers[1];
                            waveBuffer.WaveHdr.dwFlags &= ~WaveFormat.Wave.WAVEHDR_FLAGS.WHDR_DONE;
                            this.OnFillBuffer(this, waveOut, waveBuffer);
                        }
                        waveOut.AddBuffer(waveBuffer.IntPtrWaveHdr);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The thread ends here, so the error is reported and Started turns false.
                VSynth.Program.AddMessage("MMSystemWaveOutDevice", ex, false);
            }
            finally
            {
                if (waveOut != null)
                    waveOut.Dispose();
            }
        }

        public void WaveOutOpenClose(WaveOutDeviceMMSystem sender, bool open)
        {
            this.OnOpenClose(this, sender, open);
        }
    }
}
