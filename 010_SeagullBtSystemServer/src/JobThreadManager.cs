using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// Runs the work items of print jobs on pool threads: the items of one job (keyed by its
  /// submission guid) one after another in the order queued, those of different jobs side by side.
  /// </summary>
  public class JobThreadManager
  {
    private class JobQueue
    {
      public readonly Queue<KeyValuePair<BaseUserWorkItem, int>> Items = new Queue<KeyValuePair<BaseUserWorkItem, int>>();
      public bool Running;
      public bool Released;
    }

    private readonly Dictionary<Guid, JobQueue> m_jobs = new Dictionary<Guid, JobQueue>();
    private readonly ManualResetEvent m_resumed = new ManualResetEvent(true);


    /// <summary>
    /// Queues an item of the job; a failed item is tried again up to <paramref name="retryCount"/>
    /// times.
    /// </summary>
    public void QueueUserWorkItem(BaseUserWorkItem item, Guid jobGuid, int retryCount)
    {
      lock (m_jobs)
      {
        JobQueue queue;
        if (!m_jobs.TryGetValue(jobGuid, out queue))
        {
          queue = new JobQueue();
          m_jobs[jobGuid] = queue;
        }

        queue.Items.Enqueue(new KeyValuePair<BaseUserWorkItem, int>(item, retryCount));
        if (!queue.Running)
        {
          queue.Running = true;
          ThreadPool.QueueUserWorkItem(RunJob, jobGuid);
        }
      }
    }


    /// <summary>
    /// The job gets no more items: it is forgotten once those queued have run. An unknown job is
    /// ignored.
    /// </summary>
    public void Release(Guid jobGuid)
    {
      lock (m_jobs)
      {
        JobQueue queue;
        if (m_jobs.TryGetValue(jobGuid, out queue))
        {
          queue.Released = true;
          if (!queue.Running)
          {
            m_jobs.Remove(jobGuid);
          }
        }
      }
    }


    /// <summary>
    /// Items not yet started wait until <see cref="Resume"/>; a running item finishes.
    /// </summary>
    public void Suspend()
    {
      m_resumed.Reset();
    }


    public void Resume()
    {
      m_resumed.Set();
    }


    /// <summary>
    /// Waits until every queued item has run, at most <paramref name="timeout"/>; true when none
    /// is left.
    /// </summary>
    public bool WaitIdle(TimeSpan timeout)
    {
      DateTime end = DateTime.UtcNow + timeout;
      lock (m_jobs)
      {
        while (m_jobs.Values.Any(queue => queue.Running))
        {
          TimeSpan left = end - DateTime.UtcNow;
          if (left <= TimeSpan.Zero)
          {
            return false;
          }
          Monitor.Wait(m_jobs, left);
        }
      }
      return true;
    }


    private void RunJob(object state)
    {
      Guid jobGuid = (Guid)state;
      while (true)
      {
        KeyValuePair<BaseUserWorkItem, int> next;
        lock (m_jobs)
        {
          JobQueue queue = m_jobs[jobGuid];
          if (queue.Items.Count == 0)
          {
            queue.Running = false;
            if (queue.Released)
            {
              m_jobs.Remove(jobGuid);
            }
            Monitor.PulseAll(m_jobs);
            return;
          }
          next = queue.Items.Dequeue();
        }

        m_resumed.WaitOne();
        next.Key.Run(next.Value);
      }
    }
  }
}
