// Stand-in for the Windows WASAPI audio client (IAudioClient, IAudioRenderClient, IAudioCaptureClient) of the two endpoints.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using WaveMidiLib.Wave;

namespace CoreAudioApi
{
    public enum AudioClientShareMode
    {
        Shared,
        Exclusive
    }

    [Flags]
    public enum AudioClientStreamFlags
    {
        None = 0,
        /// <summary>
        /// The event given to SetEventHandle is set once per device period.
        /// </summary>
        EventCallback = 0x40000
    }

    [Flags]
    public enum AudioClientBufferFlags
    {
        None = 0,
        DataDiscontinuity = 1,
        Silent = 2,
        AUDCLNT_BUFFERFLAGS_SILENT = 2,
        TimestampError = 4
    }

    /// <summary>
    /// A stream on an endpoint. The render endpoint plays in real time what is released into the
    /// buffer and appends it to the WAV file named by VSYNTH_AUDIO_OUT_WAV; the capture endpoint
    /// records in real time the samples of the WAV file named by VSYNTH_AUDIO_IN_WAV (silence when
    /// unset or at its end), converted to the stream's format. Each device period (10 ms) the
    /// engine plays or records one period of frames and sets the event.
    /// </summary>
    public class AudioClient : IDisposable
    {
        public const string OutputFileVariable = "VSYNTH_AUDIO_OUT_WAV";
        public const string InputFileVariable = "VSYNTH_AUDIO_IN_WAV";

        private const long DevicePeriod = 100000;
        private const long TicksPerSecond = 10000000;

        private readonly DataFlow _Flow;
        private readonly object _Lock = new object();
        private WaveFormat _Format;
        private int _BufferFrames;
        private int _PeriodFrames;
        private IntPtr _Buffer = IntPtr.Zero;
        private bool _BufferOut;
        private EventWaitHandle _Event;
        private Thread _Engine;
        private ManualResetEvent _StopEngine;

        // render: the frames released and not played yet, as a ring of bytes
        private byte[] _Ring;
        private int _RingHead;
        private int _Padding;
        private WaveFileAppender _Output;

        // capture: the recorded packets not read yet
        private readonly Queue<KeyValuePair<byte[], AudioClientBufferFlags>> _Packets = new Queue<KeyValuePair<byte[], AudioClientBufferFlags>>();
        private bool _Discontinuity;
        private WaveFileSource _Input;

        private AudioRenderClient _RenderClient;
        private AudioCaptureClient _CaptureClient;

        internal AudioClient(DataFlow flow)
        {
            _Flow = flow;
        }

        /// <summary>
        /// The render endpoint mixes 48000 Hz 16-bit stereo; the capture endpoint has the format of
        /// its input file, or that one without a file.
        /// </summary>
        public WaveFormat MixFormat
        {
            get
            {
                if (_Flow == DataFlow.Capture)
                {
                    WaveFormat fileFormat = WaveFileSource.ReadFormat(Environment.GetEnvironmentVariable(InputFileVariable));
                    if (fileFormat != null)
                        return fileFormat;
                }
                return new WaveFormat(48000, 16, 2);
            }
        }

        /// <summary>
        /// In 100-nanosecond units.
        /// </summary>
        public long DefaultDevicePeriod
        {
            get { return DevicePeriod; }
        }

        /// <summary>
        /// Shared mode takes any integer PCM format of 8, 16, 24 or 32 bits and converts it. For
        /// another format closestMatch is the mix format.
        /// </summary>
        public bool IsFormatSupported(AudioClientShareMode shareMode, WaveFormat desiredFormat, out WaveFormatExtensible closestMatch)
        {
            closestMatch = null;
            if (shareMode != AudioClientShareMode.Shared)
                return false;
            if (IsPcm(desiredFormat))
                return true;
            WaveFormat mix = MixFormat;
            closestMatch = new WaveFormatExtensible(mix.SampleRate, mix.BitsPerSample, mix.Channels);
            return false;
        }

        private static bool IsPcm(WaveFormat format)
        {
            return format != null && format.SampleRate >= 8000 && format.SampleRate <= 384000
                && (format.BitsPerSample == 8 || format.BitsPerSample == 16 || format.BitsPerSample == 24 || format.BitsPerSample == 32)
                && format.Channels >= 1 && format.Channels <= 8;
        }

        /// <summary>
        /// Opens the stream. bufferDuration is in 100-nanosecond units; the buffer holds at least two
        /// device periods. periodicity must be 0 in shared mode.
        /// </summary>
        public void Initialize(AudioClientShareMode shareMode, AudioClientStreamFlags streamFlags, long bufferDuration, long periodicity, WaveFormat waveFormat)
        {
            lock (_Lock)
            {
                if (_Format != null)
                    throw Error("AUDCLNT_E_ALREADY_INITIALIZED", 0x88890002);
                if (shareMode != AudioClientShareMode.Shared)
                    throw Error("AUDCLNT_E_EXCLUSIVE_MODE_NOT_ALLOWED", 0x8889000E);
                if (periodicity != 0)
                    throw Error("E_INVALIDARG", 0x80070057);
                if (!IsPcm(waveFormat))
                    throw Error("AUDCLNT_E_UNSUPPORTED_FORMAT", 0x88890008);
                _Format = waveFormat;
                _PeriodFrames = (int)(waveFormat.SampleRate * DevicePeriod / TicksPerSecond);
                _BufferFrames = Math.Max((int)((waveFormat.SampleRate * bufferDuration + TicksPerSecond - 1) / TicksPerSecond), 2 * _PeriodFrames);
                _Buffer = Marshal.AllocHGlobal(_BufferFrames * waveFormat.BlockAlign);
                if (_Flow == DataFlow.Render)
                    _Ring = new byte[_BufferFrames * waveFormat.BlockAlign];
            }
        }

        /// <summary>
        /// Frames the buffer holds.
        /// </summary>
        public int BufferSize
        {
            get
            {
                CheckInitialized();
                return _BufferFrames;
            }
        }

        /// <summary>
        /// Render: frames released and not played yet. Capture: frames recorded and not read yet.
        /// </summary>
        public int CurrentPadding
        {
            get
            {
                CheckInitialized();
                lock (_Lock)
                {
                    if (_Flow == DataFlow.Render)
                        return _Padding;
                    int frames = 0;
                    foreach (KeyValuePair<byte[], AudioClientBufferFlags> packet in _Packets)
                        frames += packet.Key.Length / _Format.BlockAlign;
                    return frames;
                }
            }
        }

        /// <summary>
        /// The event that the engine sets once per device period (the stream must be initialised
        /// with AudioClientStreamFlags.EventCallback).
        /// </summary>
        public void SetEventHandle(EventWaitHandle eventHandle)
        {
            CheckInitialized();
            _Event = eventHandle;
        }

        public AudioRenderClient AudioRenderClient
        {
            get
            {
                CheckInitialized();
                if (_Flow != DataFlow.Render)
                    throw Error("E_NOINTERFACE", 0x80004002);
                if (_RenderClient == null)
                    _RenderClient = new AudioRenderClient(this);
                return _RenderClient;
            }
        }

        public AudioCaptureClient AudioCaptureClient
        {
            get
            {
                CheckInitialized();
                if (_Flow != DataFlow.Capture)
                    throw Error("E_NOINTERFACE", 0x80004002);
                if (_CaptureClient == null)
                    _CaptureClient = new AudioCaptureClient(this);
                return _CaptureClient;
            }
        }

        public void Start()
        {
            CheckInitialized();
            lock (_Lock)
            {
                if (_Engine != null)
                    throw Error("AUDCLNT_E_NOT_STOPPED", 0x88890005);
                if (_Flow == DataFlow.Capture && _Input == null)
                    _Input = WaveFileSource.Open(Environment.GetEnvironmentVariable(InputFileVariable));
                _StopEngine = new ManualResetEvent(false);
                _Engine = new Thread(Engine);
                _Engine.Name = "Audio engine " + _Flow;
                _Engine.IsBackground = true;
                _Engine.Priority = ThreadPriority.AboveNormal;
                _Engine.Start();
            }
        }

        /// <summary>
        /// Halts the stream; what is in the buffer stays there until Start or Reset.
        /// </summary>
        public void Stop()
        {
            CheckInitialized();
            Thread engine;
            lock (_Lock)
            {
                engine = _Engine;
                _Engine = null;
            }
            if (engine == null)
                return;
            _StopEngine.Set();
            engine.Join();
            _StopEngine.Close();
            if (_Output != null)
            {
                _Output.Dispose();
                _Output = null;
            }
        }

        /// <summary>
        /// Drops what is in the buffer of a stopped stream.
        /// </summary>
        public void Reset()
        {
            CheckInitialized();
            lock (_Lock)
            {
                if (_Engine != null)
                    throw Error("AUDCLNT_E_NOT_STOPPED", 0x88890005);
                _Padding = 0;
                _RingHead = 0;
                _Packets.Clear();
            }
        }

        public void Dispose()
        {
            if (_Format == null)
                return;
            Stop();
            lock (_Lock)
            {
                if (_Input != null)
                {
                    _Input.Dispose();
                    _Input = null;
                }
                if (_Buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(_Buffer);
                    _Buffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Plays or records one period each period, on the clock from Start, then sets the event.
        /// </summary>
        private void Engine()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long periods = 0;
            while (true)
            {
                periods++;
                long due = periods * _PeriodFrames * 1000L / _Format.SampleRate;
                long wait = due - clock.ElapsedMilliseconds;
                if (_StopEngine.WaitOne(wait > 0 ? (int)wait : 0))
                    return;
                if (_Flow == DataFlow.Render)
                    Play();
                else
                    Record();
                EventWaitHandle e = _Event;
                if (e != null)
                    e.Set();
            }
        }

        private void Play()
        {
            byte[] played;
            lock (_Lock)
            {
                int frames = Math.Min(_Padding, _PeriodFrames);
                if (frames == 0)
                    return;
                played = new byte[frames * _Format.BlockAlign];
                int first = Math.Min(played.Length, _Ring.Length - _RingHead);
                Array.Copy(_Ring, _RingHead, played, 0, first);
                Array.Copy(_Ring, 0, played, first, played.Length - first);
                _RingHead = (_RingHead + played.Length) % _Ring.Length;
                _Padding -= frames;
            }
            if (_Output == null)
            {
                string file = Environment.GetEnvironmentVariable(OutputFileVariable);
                if (string.IsNullOrEmpty(file))
                    return;
                _Output = new WaveFileAppender(file, _Format);
            }
            _Output.Write(played);
        }

        private void Record()
        {
            byte[] data = new byte[_PeriodFrames * _Format.BlockAlign];
            bool silent = _Input == null || !_Input.Read(data, _Format);
            lock (_Lock)
            {
                if (_Packets.Count * _PeriodFrames >= _BufferFrames)
                {
                    _Packets.Dequeue();
                    _Discontinuity = true;
                }
                AudioClientBufferFlags flags = silent ? AudioClientBufferFlags.Silent : AudioClientBufferFlags.None;
                if (_Discontinuity && _Packets.Count == 0)
                {
                    flags |= AudioClientBufferFlags.DataDiscontinuity;
                    _Discontinuity = false;
                }
                _Packets.Enqueue(new KeyValuePair<byte[], AudioClientBufferFlags>(data, flags));
            }
        }

        internal IntPtr GetRenderBuffer(int numFramesRequested)
        {
            lock (_Lock)
            {
                if (_BufferOut)
                    throw Error("AUDCLNT_E_OUT_OF_ORDER", 0x88890007);
                if (numFramesRequested < 0 || numFramesRequested > _BufferFrames - _Padding)
                    throw Error("AUDCLNT_E_BUFFER_TOO_LARGE", 0x88890006);
                _BufferOut = true;
                return _Buffer;
            }
        }

        internal void ReleaseRenderBuffer(int numFramesWritten, AudioClientBufferFlags bufferFlags)
        {
            lock (_Lock)
            {
                if (!_BufferOut)
                    throw Error("AUDCLNT_E_OUT_OF_ORDER", 0x88890007);
                if (numFramesWritten < 0 || numFramesWritten > _BufferFrames - _Padding)
                    throw Error("AUDCLNT_E_INVALID_SIZE", 0x88890009);
                _BufferOut = false;
                int bytes = numFramesWritten * _Format.BlockAlign;
                int tail = (_RingHead + _Padding * _Format.BlockAlign) % _Ring.Length;
                int first = Math.Min(bytes, _Ring.Length - tail);
                if ((bufferFlags & AudioClientBufferFlags.Silent) != 0)
                {
                    Array.Clear(_Ring, tail, first);
                    Array.Clear(_Ring, 0, bytes - first);
                }
                else
                {
                    Marshal.Copy(_Buffer, _Ring, tail, first);
                    Marshal.Copy(IntPtr.Add(_Buffer, first), _Ring, 0, bytes - first);
                }
                _Padding += numFramesWritten;
            }
        }

        internal int GetNextPacketSize()
        {
            lock (_Lock)
                return _Packets.Count == 0 ? 0 : _Packets.Peek().Key.Length / _Format.BlockAlign;
        }

        internal IntPtr GetCaptureBuffer(out int numFramesToRead, out AudioClientBufferFlags bufferFlags)
        {
            lock (_Lock)
            {
                if (_BufferOut)
                    throw Error("AUDCLNT_E_OUT_OF_ORDER", 0x88890007);
                numFramesToRead = 0;
                bufferFlags = AudioClientBufferFlags.None;
                if (_Packets.Count == 0)
                    return IntPtr.Zero;
                KeyValuePair<byte[], AudioClientBufferFlags> packet = _Packets.Peek();
                Marshal.Copy(packet.Key, 0, _Buffer, packet.Key.Length);
                numFramesToRead = packet.Key.Length / _Format.BlockAlign;
                bufferFlags = packet.Value;
                _BufferOut = true;
                return _Buffer;
            }
        }

        /// <summary>
        /// numFramesRead is 0 (the packet stays) or the whole packet.
        /// </summary>
        internal void ReleaseCaptureBuffer(int numFramesRead)
        {
            lock (_Lock)
            {
                if (!_BufferOut)
                    throw Error("AUDCLNT_E_OUT_OF_ORDER", 0x88890007);
                int packetFrames = _Packets.Peek().Key.Length / _Format.BlockAlign;
                if (numFramesRead != 0 && numFramesRead != packetFrames)
                    throw Error("AUDCLNT_E_INVALID_SIZE", 0x88890009);
                _BufferOut = false;
                if (numFramesRead != 0)
                    _Packets.Dequeue();
            }
        }

        private void CheckInitialized()
        {
            if (_Format == null)
                throw Error("AUDCLNT_E_NOT_INITIALIZED", 0x88890001);
        }

        private static Exception Error(string name, uint hresult)
        {
            return new COMException(name, unchecked((int)hresult));
        }
    }

    public class AudioRenderClient
    {
        private readonly AudioClient _Client;

        internal AudioRenderClient(AudioClient client)
        {
            _Client = client;
        }

        /// <summary>
        /// Room for numFramesRequested frames; at most BufferSize minus CurrentPadding.
        /// </summary>
        public IntPtr GetBuffer(int numFramesRequested)
        {
            return _Client.GetRenderBuffer(numFramesRequested);
        }

        /// <summary>
        /// Queues the frames written for playing; with AudioClientBufferFlags.Silent they play as
        /// silence.
        /// </summary>
        public void ReleaseBuffer(int numFramesWritten, AudioClientBufferFlags bufferFlags)
        {
            _Client.ReleaseRenderBuffer(numFramesWritten, bufferFlags);
        }
    }

    public class AudioCaptureClient
    {
        private readonly AudioClient _Client;

        internal AudioCaptureClient(AudioClient client)
        {
            _Client = client;
        }

        /// <summary>
        /// Frames of the next recorded packet, 0 when none is waiting.
        /// </summary>
        public int GetNextPacketSize()
        {
            return _Client.GetNextPacketSize();
        }

        /// <summary>
        /// The next packet; IntPtr.Zero and 0 frames when none is waiting.
        /// </summary>
        public IntPtr GetBuffer(out int numFramesToRead, out AudioClientBufferFlags bufferFlags)
        {
            return _Client.GetCaptureBuffer(out numFramesToRead, out bufferFlags);
        }

        public void ReleaseBuffer(int numFramesRead)
        {
            _Client.ReleaseCaptureBuffer(numFramesRead);
        }
    }
}
