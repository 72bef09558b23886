namespace Seagull.BtSystem.Server
{
  /// <summary>
  /// The requests the system service is working on.
  /// </summary>
  public static class BtRequestManager
  {
    private static readonly BtRequestsController<object> m_requests = new BtRequestsController<object>(0);


    /// <summary>
    /// Drops the open requests; the service calls this as it stops, before its threads end.
    /// </summary>
    public static void Stop()
    {
      m_requests.Clear();
    }
  }
}
