using System;
using Seagull.BtSystem.DataAccess;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// The background work of the system service: the job thread manager that writes print job
  /// states, and the monitor that follows submitted print jobs.
  /// </summary>
  public static class DataServiceSingleton
  {
    private static JobThreadManager m_jobThreadManager;
    private static PrintEventsMonitor m_printEventsMonitor;


    /// <summary>
    /// Starts the work with the options in effect; call after they are loaded.
    /// </summary>
    public static void Start()
    {
      m_jobThreadManager = new JobThreadManager();
      m_printEventsMonitor = new PrintEventsMonitor(m_jobThreadManager);
    }


    /// <summary>
    /// Stops following print jobs and gives the queued database writes up to 10 s to finish.
    /// </summary>
    public static void Stop()
    {
      if (m_printEventsMonitor != null)
      {
        m_printEventsMonitor.Dispose();
        m_printEventsMonitor = null;
      }

      if (m_jobThreadManager != null)
      {
        m_jobThreadManager.Resume();
        m_jobThreadManager.WaitIdle(TimeSpan.FromSeconds(10));
        m_jobThreadManager = null;
      }
    }


    public static void SuspendAllThreads()
    {
      if (m_jobThreadManager != null)
      {
        m_jobThreadManager.Suspend();
      }
    }


    public static void ResumeAllThreads()
    {
      if (m_jobThreadManager != null)
      {
        m_jobThreadManager.Resume();
      }
    }


    /// <summary>
    /// Drops the cached lookup rows, so that they are read again (in the current language).
    /// </summary>
    public static void ClearAllCaches()
    {
      PrinterStatusCache.Instance.Clear();
    }
  }
}
