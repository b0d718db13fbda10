/*
 * Runs scheduled work on one low-priority background thread that starts in the constructor. Items
 * are kept sorted by NextTime, so the worker only checks the first one: it waits until that item
 * is due, runs it, re-sorts and computes the next wait. Add wakes the worker through the update
 * event so that a newly added earlier item is not missed. Stop sets the close event and joins the
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VSynth
{
    public abstract class ToDoItem : IComparable
    {
        public abstract DateTime NextTime { get; }

        public abstract void Execute(ToDoThread toDoThread);

        public int CompareTo(object obj)
        {
            DateTime dt = ((ToDoItem)obj).NextTime;
            if (NextTime == dt) { return 0; }
            if (NextTime < dt) { return -1; }
            return 1;
        }

        public override string ToString()
        {
            return base.ToString() + " | NextTime: " + NextTime.ToString();
        }
    }

    public class ToDoIntervalItem : ToDoItem
    {
        private TimeSpan _TimeSpan;
        private DateTime ExecuteDateTime;
        private Events.Action<ToDoIntervalItem, ToDoThread> _Callback;

        public ToDoIntervalItem(TimeSpan timeSpan, Events.Action<ToDoIntervalItem, ToDoThread> callback)
        {
            _TimeSpan = timeSpan;
            // Starting from now means the first run is due one interval after construction. For
            // example, an item with a 500 ms span created at time t has a NextTime of t plus 500
            // ms.
            ExecuteDateTime = DateTime.Now;
            _Callback = callback;
        }

        public override DateTime NextTime
        {
            get
            {
                return ExecuteDateTime + _TimeSpan;
            }
        }

        public override void Execute(ToDoThread toDoThread)
        {
            // The time is taken before the callback runs, so intervals are measured from start to
            // start and a slow callback does not push the next run later.
            ExecuteDateTime = DateTime.Now;

            if (_Callback != null) { _Callback(this, toDoThread); }
        }

    }

    public class ToDoThread
    {
        private Thread _Thread;
        private AutoResetEvent _CloseEvent;
        private AutoResetEvent _UpdateEvent;
        private List<ToDoItem> _ToDoItemList = new List<ToDoItem>();

        public ToDoThread()
        {
            _CloseEvent = new AutoResetEvent(false);
            _UpdateEvent = new AutoResetEvent(false);
            _Thread = new Thread(Thread_Worker);
            _Thread.Name = this.GetType().Name;
            _Thread.Priority = ThreadPriority.Lowest;
            _Thread.Start();
        }

        private void SortList()
        {
            _ToDoItemList.Sort();
        }

        public void Stop()
        {
            if (_Thread != null)
            {
                _CloseEvent.Set();
                _Thread.Join();
                _Thread = null;
            }
        }

        public ToDoItem Add(ToDoItem toDoItem)
        {
            lock (_ToDoItemList)
            {
                // Adding an item that is already in the list only re-signals the worker.
                if (!_ToDoItemList.Contains(toDoItem))
                {
                    _ToDoItemList.Add(toDoItem);
                    SortList();
                }
            }

            _UpdateEvent.Set();

            return toDoItem;
        }

        public void Remove(ToDoItem toDoItem)
        {
            lock (_ToDoItemList)
            {
                if (_ToDoItemList.Contains(toDoItem))
                {
                    _ToDoItemList.Remove(toDoItem);
                    SortList();
                }
            }
        }

        private void Thread_Worker(object obj)
        {
            // A value of -1 makes WaitAny wait with no timeout; this is used while no item is
            // queued.
            int ms_sleep = -1;
            WaitHandle[] waitHandles = new WaitHandle[] { _CloseEvent, _UpdateEvent };
            int eventId = -1;

            while (eventId != 0)
            {
                eventId = WaitHandle.WaitAny(waitHandles, ms_sleep, false);
                // Index 1 is the update event and 258 is WaitHandle.WaitTimeout, so the list is
                // checked after an Add or once the computed wait ends. Index 0, the close event,
                // ends the loop.
                if ((eventId == 1) || (eventId == 258))
                {
                    lock (_ToDoItemList)
                    {
                        if (_ToDoItemList.Count > 0)
                        {
                            TimeSpan ts = _ToDoItemList[0].NextTime - DateTime.Now;
                            ms_sleep = (int)(ts.TotalMilliseconds);
                            // The item runs while the lock is held, so Add and Remove calls from
                            // other threads wait until it finishes, and any exception it throws is
                            // swallowed. Items stay in the list after running, and the re-sort
                            // moves an interval item behind any item due sooner.
                            if (ms_sleep < 0)
                            {
                                try
                                {
                                    _ToDoItemList[0].Execute(this);
                                }
                                catch (Exception) { }
                                if (_ToDoItemList.Count > 0)
                                {
                                    SortList();
                                    ms_sleep = (int)((_ToDoItemList[0].NextTime - DateTime.Now).TotalMilliseconds);
                                    // Clamping to 0 keeps the timeout valid for WaitAny, so an
                                    // item that is already overdue runs on the next pass.
                                    if (ms_sleep < 0) { ms_sleep = 0; }
                                }
                                else { ms_sleep = -1; }
                            }
                        }
                        else { ms_sleep = -1; }
                    }
                }
            }
        }
    }
}
