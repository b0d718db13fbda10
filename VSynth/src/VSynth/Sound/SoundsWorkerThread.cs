using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using VSynth.Sound;

namespace VSynth.Sound
{
    public class SoundsWorkerThread : IRegisterSoundGenerator
    {
        public double Volume;

        public double VolumeLoudnessLeft = 0.0;
        public double VolumeLoudnessRight = 0.0;

        /// <summary>
        /// Average of the left and right mean absolute levels from the last block.
        /// </summary>
        public double CurrentLoudness
        {
            get
            {
                return (this.VolumeLoudnessLeft + this.VolumeLoudnessRight) / 2.0;
            }
        }

        /// <summary>
        /// Fraction of a block's real-time length spent generating it, where 1.0 means fully used.
        /// It is reset to 0 when idle or stopped.
        /// </summary>
        public double CPUuse = 0.0;

        private Utilities.WaveGenerator GenerateWaves;


        private SharedThreadAttributes _SharedThreadAttributes;

        private Devices.WaveInDeviceCoreAudioApi _WaveInDevice = null;


        public Action<Devices.WaveOutDevice> EventChangeWaveOutDevice;

        private Devices.WaveOutDevice _WaveOutDevice = null;

        /// <summary>
        /// Stops the output loop while the input device is replaced and restarts it only if it was
        /// running. If destroyOldDevice is false and newWaveInDevice is null, the old device stays
        /// assigned.
        /// </summary>
        public void SetWaveInDevice(Devices.WaveInDeviceCoreAudioApi newWaveInDevice, bool destroyOldDevice)
        {
            bool start = this.Started;
            this.Stop();

            if (_WaveInDevice != null)
            {
                if (destroyOldDevice == true)
                {
                    _WaveInDevice.Dispose();
                    _WaveInDevice = null;
                }
            }

            if (newWaveInDevice != null)
            {
                newWaveInDevice.Start();
                _WaveInDevice = newWaveInDevice;
            }

            if (start == true)
            {
                this.Start();
            }
        }
        /// <summary>
        /// Stops the output loop while the output device is replaced. The loop restarts only when a
        /// new device is given and it was running before. EventChangeWaveOutDevice fires in every
        /// case, including with null.
        /// </summary>
        public void SetWaveOutDevice(Devices.WaveOutDevice newWaveOutDevice, bool destroyOldDevice)
        {
            bool start = this.Started;
            this.Stop();

            if (_WaveOutDevice != null)
            {
                if (destroyOldDevice == true)
                {
                    _WaveOutDevice.Dispose();
                    _WaveOutDevice = null;
                }
            }

            if (newWaveOutDevice != null)
            {
                newWaveOutDevice.Start();
                _WaveOutDevice = newWaveOutDevice;

                // The generator sample rate comes from the device default format or from the
                // current selected setting, depending on UseDefaultSettings.
                int initializeSoundSampleRate = _WaveOutDevice.WaveSettingsOut.UseDefaultSettings ? _WaveOutDevice.WaveSettingsOut.DefaultWaveFormat.nSamplesPerSec : _WaveOutDevice.WaveSettingsOut.CurrentWaveSetting.SampleRate;

                // Wave tables are rebuilt, and all running and pending generators re-initialised,
                // only when the sample rate changes.
                if (this.GenerateWaves == null || (this.GenerateWaves != null && this.GenerateWaves.SampleRate != initializeSoundSampleRate))
                {
                    this.GenerateWaves = new Utilities.WaveGenerator(initializeSoundSampleRate);

                    foreach (Sound.SoundWorkerThread soundWorkerThread in this.SoundWorkerThreads)
                    {
                        this.InitSoundGenerator(soundWorkerThread.SoundGenerator);
                    }

                    foreach (KeyValuePair<int, MemberUpdateMap> pair in this.SoundGeneratorUpdateMap)
                    {
                        if (pair.Value != null && pair.Value.SoundGenerator != null)
                        {
                            this.InitSoundGenerator(pair.Value.SoundGenerator);
                        }
                    }
                }

                if (start == true)
                {
                    this.Start();
                }
            }

            if (this.EventChangeWaveOutDevice != null)
            {
                this.EventChangeWaveOutDevice(_WaveOutDevice);
            }
        }

        public List<SoundWorkerThread> SoundWorkerThreads = new List<SoundWorkerThread>();
        private Dictionary<int, MemberUpdateMap> SoundGeneratorUpdateMap = new Dictionary<int, MemberUpdateMap>();





        public SoundsWorkerThread()
        {
            _SharedThreadAttributes = new SharedThreadAttributes();
            _SharedThreadAttributes.WorkerExceptionEvent = Sound_WorkerExceptionEvent;
        }

        /// <summary>
        /// Does nothing until an output device has created GenerateWaves. The wave tables are
        /// reassigned only on a rate mismatch, but Init runs every time.
        /// </summary>
        private void InitSoundGenerator(ISoundGenerator SoundGenerator)
        {
            if (this.GenerateWaves != null)
            {
                if (SoundGenerator.SampleRate != this.GenerateWaves.SampleRate)
                {
                    SoundGenerator.SampleRate = this.GenerateWaves.SampleRate;
                    SoundGenerator.SampleRateLessOne = SoundGenerator.SampleRate - 1;

                    SoundGenerator.SinusBuffer = this.GenerateWaves.Sinus;
                    SoundGenerator.RectBuffer = this.GenerateWaves.Rect;
                    SoundGenerator.TriangleBuffer = this.GenerateWaves.Triangle;
                    SoundGenerator.SawBuffer = this.GenerateWaves.Saw;
                    SoundGenerator.RandomBuffer = this.GenerateWaves.Random;
                }

                SoundGenerator.Init();
            }
        }

        /// <summary>
        /// True if the id has a pending non-null generator or a running worker. A pending removal
        /// still counts while its worker runs.
        /// </summary>
        public bool SoundGeneratorExist(int id)
        {
            lock (this.SoundGeneratorUpdateMap)
            {
                return ((this.SoundGeneratorUpdateMap.ContainsKey(id) && this.SoundGeneratorUpdateMap[id] != null && this.SoundGeneratorUpdateMap[id].SoundGenerator != null) || this.SoundWorkerThreads.Exists(wt => wt.SoundId == id));
            }
        }
        /// <summary>
        /// Ignored while the output loop is not running. A null generator schedules removal of a
        /// running worker. A non-null one replaces a running or pending generator or queues a new
        /// worker. Nothing takes effect until the next output block.
        /// </summary>
        public void SoundGeneratorUpdate(int id, ISoundGenerator soundGenerator)
        {
            if (this.Started == true)
            {
                if (soundGenerator != null)
                {
                    this.InitSoundGenerator(soundGenerator);
                }

                // A new thread is pre-created outside the lock so the audio loop is not held up.
                // The entry is stored afterwards.
                bool new_ThreadPreCreate = false;

                lock (this.SoundGeneratorUpdateMap)
                {
                    MemberUpdateMap memberUpdateMap = this.SoundGeneratorUpdateMap.ContainsKey(id) ? this.SoundGeneratorUpdateMap[id] : null;

                    int index = this.SoundWorkerThreads.FindIndex(wt => wt.SoundId == id);
                    if (index != -1)
                    {
                        if (soundGenerator == null)
                        {
                            if (memberUpdateMap != null)
                            {
                                memberUpdateMap.Close();
                            }

                            // A null entry marks the worker for removal at the next map update.
                            this.SoundGeneratorUpdateMap[id] = null;
                        }
                        else
                        {
                            if (memberUpdateMap == null)
                            {
                                this.SoundGeneratorUpdateMap[id] = new MemberUpdateMap(soundGenerator: soundGenerator, threadPreCreate: null);
                            }
                            else
                            {
                                memberUpdateMap.SoundGenerator = soundGenerator;
                            }
                        }

                    }
                    else if (soundGenerator != null)
                    {
                        if (memberUpdateMap == null)
                        {
                            new_ThreadPreCreate = true;
                        }
                        else
                        {
                            memberUpdateMap.SoundGenerator = soundGenerator;
                        }
                    }
                }

                if (new_ThreadPreCreate == true)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(typeof(Sound.SoundWorkerThread).Name);


                    sb.Append(" SoundId: " + id.ToString());


                    Utilities.ThreadPreCreate threadPreCreate = new Utilities.ThreadPreCreate(threadName: sb.ToString());

                    lock (this.SoundGeneratorUpdateMap)
                    {
                        this.SoundGeneratorUpdateMap[id] = new MemberUpdateMap(soundGenerator: soundGenerator, threadPreCreate: threadPreCreate);
                    }
                }
            }
        }
        /// <summary>
        /// Called from the output loop between blocks. It applies every pending entry, clears the
        /// map, and updates the thread count the shared attributes wait for.
        /// </summary>
        private void SoundGeneratorMapUpdate(int waveWorkFrames, double[] waveInLeft, double[] waveInRight)
        {
            lock (this.SoundGeneratorUpdateMap)
            {
                if (this.SoundGeneratorUpdateMap.Count > 0)
                {
                    foreach (KeyValuePair<int, MemberUpdateMap> pair in this.SoundGeneratorUpdateMap)
                    {
                        int index = this.SoundWorkerThreads.FindIndex(wt => wt.SoundId == pair.Key);
                        if (pair.Value != null)
                        {
                            if (index != -1)
                            {
                                SoundWorkerThread my_worker = this.SoundWorkerThreads[index];

                                // The outgoing generator gets a status 255 message and IsWorking
                                // false before being swapped out. The new one is started only
                                // after its buffers are set.
                                my_worker.SoundGenerator.MidiInMessage(status: 255, data1: 0, data2: 0);
                                my_worker.SoundGenerator.IsWorking = false;

                                my_worker.SoundGenerator = pair.Value.SoundGenerator;

                                my_worker.SetBufferSize(size: waveWorkFrames);
                                my_worker.SoundGenerator.WaveInLeft = waveInLeft;
                                my_worker.SoundGenerator.WaveInRight = waveInRight;

                                my_worker.SoundGenerator.IsWorking = true;
                            }
                            else
                            {
                                Sound.SoundWorkerThread soundWorkerThread = new SoundWorkerThread(pair.Key, pair.Value.SoundGenerator);
                                soundWorkerThread.SetBufferSize(size: waveWorkFrames);
                                soundWorkerThread.SoundGenerator.WaveInLeft = waveInLeft;
                                soundWorkerThread.SoundGenerator.WaveInRight = waveInRight;

                                this.SoundWorkerThreads.Add(soundWorkerThread);

                                // New workers start on their pre-created thread with the shared
                                // attributes, so they join the next block's StartWork.
                                soundWorkerThread.Start(threadPreCreate: pair.Value.ThreadPreCreate, sharedThreadAttributes: this._SharedThreadAttributes);
                            }
                        }
                        else if (index != -1)
                        {
                            // Removed workers get the same status 255 message before their thread
                            // is stopped.
                            this.SoundWorkerThreads[index].SoundGenerator.MidiInMessage(status: 255, data1: 0, data2: 0);
                            this.SoundWorkerThreads[index].Stop();
                            this.SoundWorkerThreads.RemoveAt(index);
                        }
                    }

                    this.SoundGeneratorUpdateMap.Clear();

                    // This must match the number of workers after the changes, because the finish
                    // event depends on it.
                    this._SharedThreadAttributes.ThreadCount = SoundWorkerThreads.Count;
                }
            }
        }



        /// <summary>
        /// Runs when a sound worker fails. That sound is scheduled for removal, and the error is
        /// reported as non-fatal.
        /// </summary>
        private void Sound_WorkerExceptionEvent(SoundWorkerThread workerThread, Exception ex)
        {
            this.SoundGeneratorUpdate(id: workerThread.SoundId, soundGenerator: null);

            if (this.ExceptionEvent != null)
            {
                string SoundInfoMessage = "Sound will stop!";

                if (!string.IsNullOrEmpty(workerThread.SoundGenerator.Info))
                {
                    SoundInfoMessage = "Sound \"" + workerThread.SoundGenerator.Info + "\" will stop!";
                }

                this.ExceptionEvent(SoundInfoMessage, ex, false);
            }
        }



        /// <summary>
        /// Does nothing without an output device or when already running. The work format and
        /// device format can differ, and the thread resamples between them.
        /// </summary>
        public void Start()
        {
            if (this.Started == false)
            {
                if (_WaveOutDevice != null)
                {
                    _CloseEvent = new AutoResetEvent(false);
                    _Thread = new Thread(Thread_Worker);
                    _Thread.Name = GetType().Name;
                    // Highest priority is used because this thread must refill the device buffer
                    // before it runs dry.
                    _Thread.Priority = ThreadPriority.Highest;

                    ThreadParameter WorkerThreadParameter = new ThreadParameter();

                    Devices.WaveSettingsOut waveSettingOut = _WaveOutDevice.WaveSettingsOut;

                    WorkerThreadParameter.WaveWorkFormat = (_WaveOutDevice.WaveSettingsOut.UseDefaultSettings ? _WaveOutDevice.WaveSettingsOut.DefaultWaveFormat : _WaveOutDevice.WaveSettingsOut.SelectedWaveFormat());
                    WorkerThreadParameter.WaveDeviceOutFormat = waveSettingOut.SelectedSupportedWaveFormat();
                    if (_WaveInDevice != null)
                    {
                        WorkerThreadParameter.WaveDeviceInFormat = _WaveInDevice.WaveSettingsIn.DefaultWaveFormat;
                    }
                    _Thread.Start(WorkerThreadParameter);
                }
            }
        }
        public bool Started
        {
            get
            {
                return (_Thread != null);
            }
        }
        /// <summary>
        /// Join blocks the caller until Thread_Worker has stopped all sound worker threads and
        /// returned.
        /// </summary>
        public void Stop()
        {
            if (this.Started == true)
            {
                _CloseEvent.Set();
                _Thread.Join();
                _Thread = null;
            }
        }
        /// <summary>
        /// Pre-created threads of pending entries that never started are closed here, since no
        /// worker owns them.
        /// </summary>
        public void Close()
        {
            this.Stop();

            foreach (KeyValuePair<int, MemberUpdateMap> pair in this.SoundGeneratorUpdateMap)
            {
                if (pair.Value != null)
                {
                    if (pair.Value.ThreadPreCreate != null)
                    {
                        pair.Value.ThreadPreCreate.Close();
                    }
                }
            }
            this.SoundGeneratorUpdateMap.Clear();
        }

        public Events.Action<string, Exception, bool> ExceptionEvent;

        public Events.Action<double[], double[], int> EventNewGeneratedFrames;

        private Thread _Thread;
        private AutoResetEvent _CloseEvent;

        public MethodInvoker StartEvent;
        public MethodInvoker StopEvent;


        /// <summary>
        /// A pending change for one sound id. A null generator means removal, and ThreadPreCreate
        /// is set only for new workers.
        /// </summary>
        private class MemberUpdateMap
        {
            public ISoundGenerator SoundGenerator;
            public Utilities.ThreadPreCreate ThreadPreCreate;

            public MemberUpdateMap()
            { }
            public MemberUpdateMap(ISoundGenerator soundGenerator, Utilities.ThreadPreCreate threadPreCreate)
            {
                this.SoundGenerator = soundGenerator;
                this.ThreadPreCreate = threadPreCreate;
            }

            public void Close()
            {
                if (this.ThreadPreCreate != null)
                {
                    this.ThreadPreCreate.Close();
                    this.ThreadPreCreate = null;
                }
            }
        }

        private class ThreadParameter
        {
            public WaveFormat.Wave.WAVEFORMATEX WaveWorkFormat;
            public WaveFormat.Wave.WAVEFORMATEX WaveDeviceOutFormat;

            public WaveFormat.Wave.WAVEFORMATEX WaveDeviceInFormat;
        }

        unsafe private void Thread_Worker(object obj)
        {
            try
            {
                ThreadParameter WorkerThreadParameter = obj as ThreadParameter;

                int workBits = WorkerThreadParameter.WaveWorkFormat.wBitsPerSample;
                UInt32 deviceSupportedFrames = this._WaveOutDevice.BufferSizeFrames();

                // Resampling is needed only when the work rate differs from the device's supported
                // rate. For example, 48000 / 44100 gives a resampleRel of about 1.0884.
                bool useResample = WorkerThreadParameter.WaveWorkFormat.nSamplesPerSec != WorkerThreadParameter.WaveDeviceOutFormat.nSamplesPerSec;
                double resampleRel = (double)WorkerThreadParameter.WaveWorkFormat.nSamplesPerSec / WorkerThreadParameter.WaveDeviceOutFormat.nSamplesPerSec;

                // Generator buffers are sized in work-rate frames. For example, a 441-frame device
                // buffer gives Math.Round(441 * 1.0884) = 480 work frames.
                int waveWorkFrames = (int)Math.Round(deviceSupportedFrames * resampleRel);

                double[] workFramesLeft = new double[waveWorkFrames];
                double[] workFramesRight = new double[waveWorkFrames];

                double[] inputGeneratorLeft = new double[waveWorkFrames];
                // For mono input, the right input buffer is the same array as the left one, so
                // generators see identical channels.
                double[] inputGeneratorRight = inputGeneratorLeft;


                if (WorkerThreadParameter.WaveDeviceInFormat.nChannels == 2)
                {
                    inputGeneratorRight = new double[waveWorkFrames];
                }

                // Number of initial input packets to discard before capturing.
                int waveIn_TemporaryBufferSleepCount = 2;
                double[] waveIn_TemporaryBufferLeft = null;
                double[] waveIn_TemporaryBufferRight = null;

                // This is read from the input format even when there is no input device. The value
                // is used only in the input branch.
                int MOD_WaveInBits = WorkerThreadParameter.WaveDeviceInFormat.wBitsPerSample;

                uint bufferSizeWaveIn = 0;

                if (this._WaveInDevice != null)
                {
                    bufferSizeWaveIn = this._WaveInDevice.BufferSizeFrames();

                    waveIn_TemporaryBufferLeft = new double[bufferSizeWaveIn];
                    waveIn_TemporaryBufferRight = waveIn_TemporaryBufferLeft;

                    if (WorkerThreadParameter.WaveDeviceInFormat.nChannels == 2)
                    {
                        waveIn_TemporaryBufferRight = new double[bufferSizeWaveIn];
                    }
                }

                // Workers that already exist are sized and wired to the shared input buffers
                // before their threads start. Generators added later get the same buffers in
                // SoundGeneratorMapUpdate.
                foreach (SoundWorkerThread soundWorkerThread in this.SoundWorkerThreads)
                {
                    soundWorkerThread.SetBufferSize(waveWorkFrames);

                    soundWorkerThread.SoundGenerator.WaveInLeft = inputGeneratorLeft;
                    soundWorkerThread.SoundGenerator.WaveInRight = inputGeneratorRight;

                    soundWorkerThread.Start(_SharedThreadAttributes);
                }

                if (this.StartEvent != null)
                {
                    this.StartEvent();
                }


                // Handle order defines the switch cases: 0 is close, 1 is output ready, and 2 is
                // input ready (present only when there is an input device).
                List<WaitHandle> waitHandle = new List<WaitHandle>();

                waitHandle.Add(_CloseEvent);
                waitHandle.Add(this._WaveOutDevice.GetDoneEvent());

                if (this._WaveInDevice != null)
                {
                    waitHandle.Add(this._WaveInDevice.GetDoneEvent());
                }

                Stopwatch cpuUsageStopwatch = new Stopwatch();

                WaitHandle[] waithandles = waitHandle.ToArray();
                int waitHandleNumber = -1;
                // The loop runs until Stop sets the close event.
                while (waitHandleNumber != 0)
                {
                    // WaitAny returns the lowest index when several handles are signalled at once,
                    // so the close event at index 0 always wins over a pending output or input
                    // event.
                    waitHandleNumber = WaitHandle.WaitAny(waithandles);		// Wait till device done == 1

                    switch (waitHandleNumber)
                    {
                        case 1:
                            // DeviceBufferFrameCount
                            {
                                // Despite its name, this holds the number of frames that can be
                                // written now: the device buffer size minus the frames still
                                // queued. For example, a 480-frame buffer with 300 frames queued
                                // gives 180 writable frames.
                                uint CurrentPadding = deviceSupportedFrames - this._WaveOutDevice.CurrentPadding();

                                if (CurrentPadding > 0)
                                {
                                    // The free device frames are converted to work-rate frames and
                                    // truncated. For example, 180 device frames at 44100 Hz with a
                                    // 48000 Hz work rate give (int)(180 * 1.0884) = 195 frames to
                                    // generate.
                                    int workCount = (int)(CurrentPadding * resampleRel);

                                    if (this.SoundWorkerThreads.Count > 0)
                                    {
                                        _SharedThreadAttributes.WorkCount = workCount;

                                        if (this._WaveInDevice != null)
                                        {
                                            // The input buffer is stretched or shrunk onto the
                                            // generator input length by nearest-lower indexing.
                                            // For example, 960 input frames onto 480 take every
                                            // second frame.
                                            double resampleRelWaveIn = (double)bufferSizeWaveIn / inputGeneratorLeft.Length;

                                            double o = 0;
                                            for (int i = 0; i < inputGeneratorLeft.Length; i++)
                                            {
                                                inputGeneratorLeft[i] = waveIn_TemporaryBufferLeft[(int)o];
                                                if (WorkerThreadParameter.WaveDeviceInFormat.nChannels == 2)
                                                {
                                                    inputGeneratorRight[i] = waveIn_TemporaryBufferRight[(int)o];
                                                }

                                                o += resampleRelWaveIn;
                                            }
                                        }


                                        cpuUsageStopwatch.Start();
                                        {
                                            // Releases all sound worker threads for this block.
                                            // The thread then blocks until they signal
                                            // Threads_FinishEvent, so every WaveOut buffer below
                                            // is complete before mixing starts.
                                            this._SharedThreadAttributes.StartWork();

                                            _SharedThreadAttributes.Threads_FinishEvent.WaitOne();

                                            this._SharedThreadAttributes.EndWork();
                                        }
                                        // This is the share of the block's real-time length spent
                                        // generating. For example, at 48000 Hz and 480 frames the
                                        // block lasts 1/100 s; 2 ms of work gives 100 * 0.002 =
                                        // 0.2.
                                        this.CPUuse = (WorkerThreadParameter.WaveWorkFormat.nSamplesPerSec / (double)workCount) * (cpuUsageStopwatch.ElapsedTicks / (double)Stopwatch.Frequency);
                                        cpuUsageStopwatch.Reset();

                                        // The first generator's output is copied over the whole
                                        // buffer. The others are added only over workCount, which
                                        // is the part sent to the device.
                                        Array.Copy(SoundWorkerThreads[0].SoundGenerator.WaveOutLeft, workFramesLeft, workFramesLeft.Length);
                                        Array.Copy(SoundWorkerThreads[0].SoundGenerator.WaveOutRight, workFramesRight, workFramesRight.Length);
                                        for (int i = 1; i < this.SoundWorkerThreads.Count; i++)
                                        {
                                            for (int j = 0; j < workCount; j++)
                                            {
                                                workFramesLeft[j] += this.SoundWorkerThreads[i].SoundGenerator.WaveOutLeft[j];
                                                workFramesRight[j] += this.SoundWorkerThreads[i].SoundGenerator.WaveOutRight[j];
                                            }
                                        }

                                        double sumLevelLeft = 0.0;
                                        double sumLevelRight = 0.0;

                                        for (int i = 0; i < workCount; i++)
                                        {
                                            workFramesLeft[i] *= this.Volume;
                                            workFramesRight[i] *= this.Volume;

                                            sumLevelLeft += Math.Abs(workFramesLeft[i]);
                                            sumLevelRight += Math.Abs(workFramesRight[i]);
                                        }

                                        // Mean absolute level per channel after volume is applied,
                                        // over only the frames produced in this block.
                                        this.VolumeLoudnessLeft = sumLevelLeft / workCount;
                                        this.VolumeLoudnessRight = sumLevelRight / workCount;
                                    }
                                    else
                                    {
                                        // With no generators, silence is still delivered so the
                                        // device keeps receiving buffers.
                                        Array.Clear(workFramesLeft, 0, workCount);
                                        Array.Clear(workFramesRight, 0, workCount);
                                        this.VolumeLoudnessLeft = 0.0;
                                        this.VolumeLoudnessRight = 0.0;
                                        this.CPUuse = 0.0;
                                    }

                                    if (this.EventNewGeneratedFrames != null)
                                    {
                                        this.EventNewGeneratedFrames(workFramesLeft, workFramesRight, workCount);
                                    }


                                    double valCompute;

                                    // The buffer is requested in device frames. ReleaseBuffer
                                    // below is given the same count, and every frame of it is
                                    // written in each bit-depth branch.
                                    IntPtr bufferout = _WaveOutDevice.GetBuffer(CurrentPadding);

                                    if (workBits == 16)
                                    {
                                        double o;

                                        // The output scale is the full-scale value divided by 3.5,
                                        // the same divisor used when reading input. For example, a
                                        // sample of 1.0 becomes 9362 in 16 bits.
                                        valCompute = 32767.0 / 3.5;

                                        // Nearest-lower resampling: each device frame reads work
                                        // frame (int)o, where o advances by resampleRel per frame.
                                        // Samples are interleaved left/right, and b starts at -1
                                        // because it is pre-incremented.
                                        if (useResample == true)
                                        {
                                            short* waveOutShort = (short*)bufferout.ToPointer();

                                            o = 0.0;
                                            int y = 0;
                                            int b = -1;
                                            for (int i = 0; i < CurrentPadding; i++)
                                            {
                                                waveOutShort[++b] = (short)(workFramesLeft[y] * valCompute);
                                                waveOutShort[++b] = (short)(workFramesRight[y] * valCompute);

                                                o += resampleRel;
                                                y = (int)o;
                                            }
                                        }
                                        else
                                        {
                                            short* waveOutShort = (short*)bufferout.ToPointer();

                                            int b = -1;

                                            for (int i = 0; i < CurrentPadding; i++)
                                            {
                                                waveOutShort[++b] = (short)(workFramesLeft[i] * valCompute);
                                                waveOutShort[++b] = (short)(workFramesRight[i] * valCompute);
                                            }
                                        }
                                    }
                                    else if (workBits == 24)
                                    {
                                        double o;

                                        valCompute = 8388607.0 / 3.5;

                                        if (useResample == true)
                                        {
                                            byte* waveOutByte = (byte*)bufferout.ToPointer();

                                            o = 0.0;
                                            int y = 0;
                                            int b = -1;

                                            int source = 0;

                                            for (int i = 0; i < CurrentPadding; i++)
                                            {
                                                source = (int)(workFramesLeft[y] * valCompute);
                                                // Each 24-bit sample is written as the three low
                                                // bytes of the int, lowest byte first.
                                                waveOutByte[++b] = (byte)source;
                                                waveOutByte[++b] = (byte)(source >> 8);
                                                waveOutByte[++b] = (byte)(source >> 16);

                                                source = (int)(workFramesRight[y] * valCompute);
                                                waveOutByte[++b] = (byte)source;
                                                waveOutByte[++b] = (byte)(source >> 8);
                                                waveOutByte[++b] = (byte)(source >> 16);

                                                o += resampleRel;
                                                y = (int)o;
                                            }
                                        }
                                        else
                                        {
                                            byte* waveOutByte = (byte*)bufferout.ToPointer();

                                            int b = -1;

                                            int source = 0;

                                            for (int i = 0; i < CurrentPadding; i++)
                                            {
                                                source = (int)(workFramesLeft[i] * valCompute);
                                                waveOutByte[++b] = (byte)source;
                                                waveOutByte[++b] = (byte)(source >> 8);
                                                waveOutByte[++b] = (byte)(source >> 16);

                                                source = (int)(workFramesRight[i] * valCompute);
                                                waveOutByte[++b] = (byte)source;
                                                waveOutByte[++b] = (byte)(source >> 8);
                                                waveOutByte[++b] = (byte)(source >> 16);
                                            }
                                        }
                                    }
                                    else if (workBits == 32)
                                    {
                                        double o;

                                        valCompute = 2147483647.0 / 3.5;

                                        if (useResample == true)
                                        {
                                            int* waveOutInt = (int*)bufferout.ToPointer();

                                            o = 0.0;
                                            int y = 0;
                                            int b = -1;
                                            for (int i = 0; i < CurrentPadding; i++)
                                            {
                                                waveOutInt[++b] = (int)(workFramesLeft[y] * valCompute);
                                                waveOutInt[++b] = (int)(workFramesRight[y] * valCompute);

                                                o += resampleRel;
                                                y = (int)o;
                                            }
                                        }
                                        else
                                        {
                                            int* waveOutInt = (int*)bufferout.ToPointer();

                                            int b = -1;

                                            for (int i = 0; i < CurrentPadding; i++)
                                            {
                                                waveOutInt[++b] = (int)(workFramesLeft[i] * valCompute);
                                                waveOutInt[++b] = (int)(workFramesRight[i] * valCompute);
                                            }
                                        }
                                    }

                                    this._WaveOutDevice.ReleaseBuffer(bufferout, CurrentPadding);
                                }

                                // Pending generator additions, swaps and removals are applied only
                                // here, between blocks, so no worker's generator changes while it
                                // is rendering.
                                this.SoundGeneratorMapUpdate(waveWorkFrames, inputGeneratorLeft, inputGeneratorRight);
                            }
                            break;
                        case 2:
                            // WaveIn
                            {
                                int packetSize, numFramesAvailable;
                                IntPtr data;
                                CoreAudioApi.AudioClientBufferFlags dwFlags;
                                uint waveInIndex = 0;

                                packetSize = this._WaveInDevice.GetNextPacketSize();
                                while (packetSize != 0)
                                {
                                    data = this._WaveInDevice.GetBuffer(out numFramesAvailable, out dwFlags);

                                    // The first two input packets after start are read and
                                    // released but not copied.
                                    if (waveIn_TemporaryBufferSleepCount > 0)
                                    {
                                        waveIn_TemporaryBufferSleepCount--;
                                    }
                                    else
                                    {
                                        // If the packet would run past the end of the temporary
                                        // input buffer, writing restarts at index 0 instead of
                                        // splitting the packet.
                                        int toBufferSize = (int)waveInIndex + numFramesAvailable;
                                        if (toBufferSize> waveIn_TemporaryBufferLeft.Length)
                                        {
                                            waveInIndex = 0;
                                            toBufferSize = numFramesAvailable;
                                        }

                                        // Packets flagged silent are not copied, so the temporary
                                        // buffer keeps its previous contents for those frames.
                                        if (((int)dwFlags & (int)CoreAudioApi.AudioClientBufferFlags.AUDCLNT_BUFFERFLAGS_SILENT) != (int)CoreAudioApi.AudioClientBufferFlags.AUDCLNT_BUFFERFLAGS_SILENT)
                                        {
                                            if (MOD_WaveInBits == 16)
                                            {
                                                short* waveIn16Bit = (short*)data.ToPointer();
                                                int c = -1;

                                                for (; waveInIndex < toBufferSize; waveInIndex++)
                                                {
                                                    waveIn_TemporaryBufferLeft[waveInIndex] = waveIn16Bit[++c];
                                                    waveIn_TemporaryBufferLeft[waveInIndex] /= 32767.0 / 3.5;

                                                    if (WorkerThreadParameter.WaveDeviceInFormat.nChannels == 2)
                                                    {
                                                        waveIn_TemporaryBufferRight[waveInIndex] = waveIn16Bit[++c];
                                                        waveIn_TemporaryBufferRight[waveInIndex] /= 32767.0 / 3.5;
                                                    }
                                                }
                                            }
                                            else if (MOD_WaveInBits == 24)
                                            {
                                                byte* waveIn24Bit = (byte*)data.ToPointer();
                                                int c = -1;

                                                for (; waveInIndex < toBufferSize; waveInIndex++)
                                                {
                                                    waveIn_TemporaryBufferLeft[waveInIndex] = waveIn24Bit[++c];
                                                    waveIn_TemporaryBufferLeft[waveInIndex] += waveIn24Bit[++c] << 8;
                                                    // The top byte is cast to sbyte so the 24-bit value
                                                    // keeps its sign when shifted into place.
                                                    waveIn_TemporaryBufferLeft[waveInIndex] += (sbyte)waveIn24Bit[++c] << 16;
                                                    waveIn_TemporaryBufferLeft[waveInIndex] /= 8388607.0 / 3.5;

                                                    if (WorkerThreadParameter.WaveDeviceInFormat.nChannels == 2)
                                                    {
                                                        waveIn_TemporaryBufferRight[waveInIndex] = waveIn24Bit[++c];
                                                        waveIn_TemporaryBufferRight[waveInIndex] += waveIn24Bit[++c] << 8;
                                                        waveIn_TemporaryBufferRight[waveInIndex] += (sbyte)waveIn24Bit[++c] << 16;
                                                        waveIn_TemporaryBufferRight[waveInIndex] /= 8388607.0 / 3.5;
                                                    }
                                                }
                                            }
                                            else if (MOD_WaveInBits == 32)
                                            {
                                                int* waveIn32Bit = (int*)data.ToPointer();
                                                int c = -1;

                                                for (; waveInIndex < toBufferSize; waveInIndex++)
                                                {
                                                    waveIn_TemporaryBufferLeft[waveInIndex] = waveIn32Bit[++c];
                                                    waveIn_TemporaryBufferLeft[waveInIndex] /= 2147483647.0 / 3.5;

                                                    if (WorkerThreadParameter.WaveDeviceInFormat.nChannels == 2)
                                                    {
                                                        waveIn_TemporaryBufferRight[waveInIndex] = waveIn32Bit[++c];
                                                        waveIn_TemporaryBufferRight[waveInIndex] /= 2147483647.0 / 3.5;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Every packet obtained from the device is released, including
                                    // skipped and silent ones, before the next packet size is
                                    // queried.
                                    this._WaveInDevice.ReleaseBuffer(data, numFramesAvailable);
                                    packetSize = this._WaveInDevice.GetNextPacketSize();
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors here end the whole output loop, so the event is raised with the fatal
                // flag set to true.
                if (this.ExceptionEvent != null)
                {
                    this.ExceptionEvent("Device WorkerThread Error! Please restart the Program.", exception, true);
                }
            }

            // This runs after a normal close and after an exception alike. The meters are reset
            // and every worker thread is stopped.
            if (this.StopEvent != null)
            {
                this.StopEvent();
            }

            this.VolumeLoudnessLeft = 0.0;
            this.VolumeLoudnessRight = 0.0;
            this.CPUuse = 0.0;

            foreach (SoundWorkerThread soundWorkerThread in this.SoundWorkerThreads)
            {
                soundWorkerThread.Stop();
            }
        }
    }
}
