using System;
using Seagull.Framework.Logging;


namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// Counters of one worker of the system service; thread 0 is the print job monitor.
  /// </summary>
  [Serializable]
  public class PerformanceMsg
  {
    public int ThreadID { get; set; }

    public int PrintersInDal { get; set; }

    public int PrintJobsInDal { get; set; }
  }


  /// <summary>
  /// Publishes the counters of the service's workers to the service log.
  /// </summary>
  public class PerformancePublisher
  {
    private static readonly PerformancePublisher m_instance = new PerformancePublisher();
    private static readonly Log _log = new Log();


    public static PerformancePublisher Instance
    {
      get
      {
        return m_instance;
      }
    }


    public void PostResult(PerformanceMsg msg)
    {
      _log.Info("Thread {0}: {1} printers and {2} print jobs followed", msg.ThreadID, msg.PrintersInDal, msg.PrintJobsInDal);
    }
  }
}
