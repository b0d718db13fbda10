/*
 * Coordinates rounds of work across a set of worker threads. A controller sets ThreadCount and
 * WorkCount, then calls StartWork to release one StartSemaphore permit per worker, and waits on
 * Threads_FinishEvent. Finish sets that event once every worker has reported. EndWork then
 * releases the same number of EndSemaphore permits, so the workers return to waiting for the next
 * StartWork. The finish counter is shared by all workers and is changed only under a lock on
 * Threads_FinishEvent.
 */
using System;
using System.Threading;

namespace VSynth.Sound
{
    /// <summary>
    /// Shared thread attributes.Synchronize with semaphore.
    /// </summary>
    public class SharedThreadAttributes
    {
        /// <summary>
        /// Start semaphore.
        /// Work
        /// </summary>
        public Semaphore StartSemaphore;

        /// <summary>
        /// End semaphore.
        /// Wait
        /// </summary>
        public Semaphore EndSemaphore;
        
        private int _ThreadCount;
        /// <summary>
        /// Thread count.
        /// </summary>
        public int ThreadCount
        {
            get { return _ThreadCount; }
            set {
                if (_ThreadCount != value)
                {
                    // Both semaphores cap at MAX_SOUNDS_PER_DEVICE, so rejecting values at or
                    // above it keeps Release(ThreadCount) within the cap; an unchanged value skips
                    // the check.
                    if (value >= Global.MAX_SOUNDS_PER_DEVICE)
                    {
                        throw new OverflowException("ThreadCount >= MAX_SOUNDS_PER_DEVICE");
                    }

                    _ThreadCount = value;
                    
                    // Restarts the finish countdown from the new count.
                    _ThreadsFinishCounter = _ThreadCount;
                }
            }
        }

        /// <summary>
        /// Work exception handle.
        /// </summary>
        public Events.Action<SoundWorkerThread, Exception> WorkerExceptionEvent;

        public int WorkCount;
        public int _ThreadsFinishCounter;


        public AutoResetEvent Threads_FinishEvent;

        /// <summary>
        /// Constructor
        /// </summary>
        public SharedThreadAttributes()
        {
            StartSemaphore = new Semaphore(0, Global.MAX_SOUNDS_PER_DEVICE);
            EndSemaphore = new Semaphore(0, Global.MAX_SOUNDS_PER_DEVICE);
            Threads_FinishEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// Start work.
        /// </summary>
        public void StartWork()
        {
            // Semaphore.Release throws for a count below one, so ThreadCount must be at least one
            // before this is called.
            StartSemaphore.Release(_ThreadCount);
        }

        /// <summary>
        /// End work.
        /// </summary>
        public void EndWork()
        {
            // Lets each worker parked after Finish go back to waiting on StartSemaphore.
            EndSemaphore.Release(_ThreadCount);
        }

        /// <summary>
        /// Check finish.
        /// </summary>
        public void Finish()
        {
            lock (Threads_FinishEvent)
            {
                // With ThreadCount 3 the counter goes 3, 2, 1, 0; the third caller refills it to 3
                // for the next round and sets the event, which releases one waiter.
                if (--_ThreadsFinishCounter == 0)
                {
                    _ThreadsFinishCounter = _ThreadCount;
                    Threads_FinishEvent.Set();
                }
            }
        }
    }
}
