/*
 * Runs one sound generator on its own thread, in step with the other workers that share a
 * SharedThreadAttributes. Start launches Thread_Work, which blocks on the close event and the
 * start semaphore. Each start permit makes the worker run the generator WorkCount times, report
 * through Finish, and wait for an end permit before it can take another. Stop signals the close
 * event and joins the thread, and SetBufferSize prepares the generator's left and right output
 * arrays. Exceptions on the worker thread are passed to WorkerExceptionEvent instead of escaping
 * the thread.
 */
using System;
using System.Threading;

namespace VSynth.Sound
{
    /// <summary>
    /// Sound worker thread with CloseEvent
    /// </summary>
    public class SoundWorkerThread
    {
        public int SoundId;
        public ISoundGenerator SoundGenerator;
        
        private AutoResetEvent _CloseEvent;

        private Thread _Thread;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="soundId">SoundId</param>
        /// <param name="soundGenerator">sound generator</param>
        public SoundWorkerThread(int soundId, ISoundGenerator soundGenerator)
        {
            SoundId = soundId;
            SoundGenerator = soundGenerator;

            _CloseEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Set buffer size.
        /// </summary>
        /// <param name="size">size</param>
        public void SetBufferSize(int size)
        {
            #region WaveOutLeft
            // A missing or wrongly sized buffer is replaced; one already of the right length is
            // reused and zeroed, so no samples from an earlier round remain.
            if (SoundGenerator.WaveOutLeft == null || SoundGenerator.WaveOutLeft.Length != size)
            {
                SoundGenerator.WaveOutLeft = new double[size];
            }
            else
            {
                Array.Clear(SoundGenerator.WaveOutLeft, 0, SoundGenerator.WaveOutLeft.Length);
            }
            #endregion

            #region WaveOutRight
            if (SoundGenerator.WaveOutRight == null || SoundGenerator.WaveOutRight.Length != size)
            {
                SoundGenerator.WaveOutRight = new double[size];
            }
            else
            {
                Array.Clear(SoundGenerator.WaveOutRight, 0, SoundGenerator.WaveOutRight.Length);
            }
            #endregion
        }

        /// <summary>
        /// Start worker.
        /// </summary>
        public void Start(SharedThreadAttributes sharedThreadAttributes)
        {
            if (!Started)
            {
                _Thread = new Thread(Thread_Work);
                _Thread.Name = GetType().Name + " SoundId: " + SoundId;
                _Thread.Priority = ThreadPriority.AboveNormal;
                _Thread.Start(sharedThreadAttributes);
            }
        }

        /// <summary>
        /// Takes its thread from threadPreCreate instead of creating one; storing it in _Thread
        /// lets Started and Stop see it.
        /// </summary>
        public void Start(Utilities.ThreadPreCreate threadPreCreate, SharedThreadAttributes sharedThreadAttributes)
        {
            _Thread = threadPreCreate.Thread;
            _Thread.Priority = ThreadPriority.AboveNormal;
            threadPreCreate.Start(Thread_Work, sharedThreadAttributes);
        }

        /// <summary>
        /// is working
        /// </summary>
        public bool Started
        {
            // True from Start until Stop clears _Thread, even if the thread has already ended
            // after an exception.
            get { return (_Thread != null); }
        }
        
        /// <summary>
        /// Stop worker.
        /// </summary>
        public void Stop()
        {
            if(Started)
            {
                // A worker parked on EndSemaphore does not see this signal, so the Join below
                // blocks until EndWork lets it return to WaitAny.
                _CloseEvent.Set();
                // Waits for the old thread to exit before Start may create a new one, then clears
                // a close signal that no thread consumed.
                _Thread.Join();
                _CloseEvent.Reset();
                _Thread = null;
            }
        }

        /// <summary>
        /// Thread function
        /// </summary>
        /// <param name="obj">ThreadAttributes</param>
        private void Thread_Work(object obj)
        {
            SharedThreadAttributes sharedThreadAttributes = (SharedThreadAttributes)obj;

            try
            {
                SoundGenerator.IsWorking = true;
                
                // WaitAny returns the lowest index when several handles are signalled, so a
                // pending close (index 0) wins over a waiting start permit (index 1).
                WaitHandle[] waitHanles = new WaitHandle[] {
                    _CloseEvent, 
                    sharedThreadAttributes.StartSemaphore
                };

                int waitIndex = -1;
                
                while (waitIndex != 0)
                {
                    waitIndex = WaitHandle.WaitAny(waitHanles);
                    if(waitIndex == 1)
                    {
                        SoundGenerator.WorkIndex = 0;
                        // With WorkCount 4, Work runs with WorkIndex 0, 1, 2 and 3; a WorkCount of
                        // zero or less runs nothing but still reports Finish.
                        while (SoundGenerator.WorkIndex < sharedThreadAttributes.WorkCount)
                        {
                            SoundGenerator.Work();
                            SoundGenerator.WorkIndex++;
                        }


                        sharedThreadAttributes.Finish();
                        
                        // Holding here until EndWork stops a fast worker from taking a second
                        // start permit in the same round, which would leave another worker without
                        // one.
                        sharedThreadAttributes.EndSemaphore.WaitOne();
                    }
                }

                SoundGenerator.IsWorking = false;
            }
            catch(Exception e)
            {
                SoundGenerator.IsWorking = false;
                
                if(sharedThreadAttributes.WorkerExceptionEvent != null)
                {
                    sharedThreadAttributes.WorkerExceptionEvent(this, e);
                }
                // Reporting here lets the round's countdown still reach zero, so the waiter on
                // Threads_FinishEvent is released; the thread then ends.
                sharedThreadAttributes.Finish();
            }
        }

        public override string ToString()
        {
            // Adds SoundId, the same tag used in the thread name, so workers can be told apart.
            return base.ToString() + " SoundId: " + SoundId;
        }
    }
}
