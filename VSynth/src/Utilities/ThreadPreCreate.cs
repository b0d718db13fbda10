/*
 * Starts a named thread up front that blocks until it is told either to run one supplied callback
 * or to exit. Start and Close are one-shot: whichever is called first signals the thread, and
 * later calls do nothing. The thread ends after the callback returns or after the close signal.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Utilities
{
    public class ThreadPreCreate
    {
        private System.Threading.Thread _Thread;
        private System.Threading.AutoResetEvent _CloseEvent;
        private System.Threading.AutoResetEvent _StartEvent;
        private Action<object> _StartFunction;
        private object _Object;

        private bool _Started;

        public System.Threading.Thread Thread
        {
            get
            {
                return _Thread;
            }
        }

        public ThreadPreCreate(string threadName)
        {
            _CloseEvent = new System.Threading.AutoResetEvent(false);
            _StartEvent = new System.Threading.AutoResetEvent(false);

            // The thread runs at once but only waits on the two events until Start or Close.
            _Thread = new System.Threading.Thread(Thread_Work);
            _Thread.Name = threadName;
            _Thread.Start();
            _Started = true;
        }

        private void Thread_Work()
        {
            System.Threading.WaitHandle[] waitEvents = { _CloseEvent, _StartEvent };
            // WaitAny returns the index of the signalled event; index 1 is the start event.
            int i = System.Threading.WaitHandle.WaitAny(waitEvents);
            if (i == 1)
            {
                _StartFunction(_Object);
            }
        }

        public void Start(Action<object> startFunction, object _object)
        {
            if (_Started)
            {
                // The callback and argument are stored before the event is set, so the woken
                // thread reads them.
                _StartFunction = startFunction;
                _Object = _object;
                _StartEvent.Set();
                _Started = false;
            }
        }

        public void Close()
        {
            if (_Started)
            {
                _CloseEvent.Set();
                _Started = false;
            }
        }
    }
}
