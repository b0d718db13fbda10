/*
 * Writes stereo double buffers to a wave file on a background thread. The constructor opens the
 * thread. Producers call AddBuffer, which queues a buffer under a lock and signals the worker; the
 * worker drains the queue into the file. Stop signals close, waits for the worker, and frees the
 * events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using VSynth;
using XmlClasses;
using static WaveFormat.Wave;

namespace WaveIO
{
  public class SaveWaveFileThread
  {
    private Queue<WaveFile.WaveDouble> _Fifo = new Queue<WaveFile.WaveDouble>();
    private AutoResetEvent _CloseEvent = null, _NewEvent = null;
    private Thread _Thread = null;
    private Events.Action<SaveWaveFileThread, Exception> _Callback;
    private bool _AutoFinish;

    public string File;
    public WAVEFORMATEX Format;
    /// <summary>
    /// True from construction until Stop clears the thread.
    /// </summary>
    public bool Started { get { return _Thread != null; } }
    public SaveWaveFileThread(string file, WAVEFORMATEX format, Events.Action<SaveWaveFileThread, Exception> callback, bool autoFinish)
    {
      File = file;
      Format = format;
      _Callback = callback;
      _AutoFinish = autoFinish;
      _Thread = new Thread(Thread_Worker);
      _Thread.Name = GetType().Name + " File: " + file;
      _Thread.Priority = ThreadPriority.BelowNormal;
      _CloseEvent = new AutoResetEvent(false);
      _NewEvent = new AutoResetEvent(false);
      _Thread.Start(null);
    }

    public void Stop()
    {
      if (_Thread != null)
      {
        _CloseEvent.Set();
        // Join returns only after the worker has written all still-queued buffers and run the
        // callback on its own thread.
        _Thread.Join();
        _Thread = null;
        _CloseEvent.Close();
        _NewEvent.Close();
      }
    }

    public void AddBuffer(double[] leftBuffer, double[] rightBuffer)
    {
      // Buffers passed after Stop are ignored.
      if (_Thread != null)
      lock (_Fifo)
      {
        _Fifo.Enqueue(new WaveFile.WaveDouble(leftBuffer, rightBuffer));
        _NewEvent.Set();
      }
    }

    private void Thread_Worker(object obj)
    {
      try
      {
        using (WaveFile.WaveFileOutput output = new WaveFile.WaveFileOutput(File, Format))
        {
          WaitHandle[] waitHandles = new WaitHandle[] { _CloseEvent, _NewEvent };

          int i = -1;
          while (i != 0)
          {
            // Index 0 is the close event; queued buffers are still written before the loop ends.
            i = WaitHandle.WaitAny(waitHandles);

            // WaitAny returns the signalled index, and both the close and new-data signals drain
            // the queue.
            if (i == 1 || i == 0)
            {
              while (true)
              {
                WaveFile.WaveDouble wd = null;
                lock (_Fifo)
                {
                  // Only the dequeue is locked, and the write happens outside it, so AddBuffer is
                  // not held up by file output.
                  if (_Fifo.Count > 0) wd = _Fifo.Dequeue();
                  else break;
                }

                if (wd != null)
                {
                  output.Multiplicate(wd);
                  output.WriteLeftRightData(wd);
                }
              }

              // With autoFinish the worker ends after the first drained batch, without waiting for
              // close.
              if (_AutoFinish) break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // On failure the callback runs twice: first with the exception here, then with null from
        // the finally block.
        _Callback(this, ex);
      }
      finally
      {
        _Callback(this, null);
      }
    }
  }
}
